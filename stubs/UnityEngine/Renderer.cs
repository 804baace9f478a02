// Stand-in for the Unity engine: holds what is drawn; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material shared;
        private bool instanced;

        public bool enabled = true;
        public bool castShadows;
        public bool receiveShadows;
        public int sortingOrder;

        public Material sharedMaterial
        {
            get { return shared; }
            set
            {
                shared = value;
                instanced = false;
            }
        }

        /// <summary>Reading it gives this renderer its own copy of the shared material, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!instanced && shared != null)
                {
                    shared = new Material(shared);
                    instanced = true;
                }
                return shared;
            }
        }

        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                TextMesh text = GetComponent<TextMesh>();
                Bounds local = text != null ? text.LocalBounds() : filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale));
            }
        }
    }
}
