// Stand-in for the Unity engine: a camera. Nothing is drawn (a render is recorded); the orthographic screen-to-world maths is computed.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float depth;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); }
        }

        public static Camera[] allCameras
        {
            get { return World.Objects.Where(go => !go.destroyed && go.activeInHierarchy).SelectMany(go => go.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        public float aspect
        {
            get { return pixelRect.height == 0 ? 1f : pixelRect.width / pixelRect.height; }
        }

        /// <summary>Viewport (0..1) to world, for an orthographic camera looking along its forward axis.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = orthographicSize;
            float halfW = halfH * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return ViewportToWorldPoint(new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = orthographicSize;
            float halfW = halfH * aspect;
            return new Vector3((local.x / halfW + 1f) / 2f, (local.y / halfH + 1f) / 2f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
        }

        /// <summary>Nothing is drawn: the render is recorded ("Render name").</summary>
        public void Render()
        {
            UnityHost.Record("Render " + name);
        }

        /// <summary>As Render, and the camera's target stays the active render target.</summary>
        public void RenderDontRestore()
        {
            Render();
            RenderTexture.active = targetTexture;
        }
    }
}
