using UnityEngine;
//sub sprites can consist of more than one quad and we need to keep
//track of which vertices and UVs correspond to which sub sprite
//we need to do this in order to re-write the UVs or vertices independently.
public class SpriteQuad
{
    //owner

    public SubSprite subSprite;

    //index
    public int index;

    //vertices
    public Vector3[] meshVerts;

    //uvs
    public Vector2[] UVs;

    //vertex index
    public int mv1;
    /// <summary>
    /// Indices into meshVerts for the four corners of this quad; they are only meaningful for the
    /// array passed to SetBuffers.
    /// </summary>
    public int mv2;
    public int mv3;
    public int mv4;

    //uv index
    public int uv1;
    /// <summary>
    /// Indices into UVs for the same four corners, kept apart from the vertex indices so either
    /// array can be rewritten alone.
    /// </summary>
    public int uv2;
    public int uv3;
    public int uv4;

    //color index 
    public int cv1;
    public int cv2;
    public int cv3;
    public int cv4;

    public SpriteQuad()
    {
    }

    /// <summary>
    /// The arrays are stored by reference, so SetMeshVert writes straight into the caller's
    /// buffers.
    /// </summary>
    public void SetBuffers(Vector3[] v, Vector2[] uv)
    {
        meshVerts = v;
        this.UVs = uv;
    }

    public void SetMeshVert(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4)
    {
        // SetBuffers must have been called first, or meshVerts is null and these writes throw.
        meshVerts[this.mv1] = v1;
        meshVerts[this.mv2] = v2;
        meshVerts[this.mv3] = v3;
        meshVerts[this.mv4] = v4;
    }
}
