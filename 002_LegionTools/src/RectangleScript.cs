using UnityEngine;


/// <summary>
/// Rescale a rectangle to screen size and place it near the camera.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class RectangleScript : MonoBehaviour
{
	
	#region Public variables.
	/// <summary>
	/// Camera used to place the rectangle.
    /// </summary>
    public Camera camera;

	/// <summary>
	/// Visible part (0 to 1). Full rectangle by default.
    /// </summary>
    public Rect area = new Rect(0,0,1,1);
	
	/// <summary>
	/// Texture coordinates (0 to 1). Full rectangle by default.
	/// </summary>
	public Rect uv = new Rect(0,0,1,1);
	
	/// <summary>
	/// Hide the rectangle if the ratio goes above this value (width over height).
	/// </summary>
	public float hideAboveRatio = float.PositiveInfinity;
	
	/// <summary>
	/// Similar to hideAboveRatio, but for ratios going downwards.
    /// </summary>
    public float hideBelowRatio = 0;
	
	/// <summary>
	/// If true, use the camera scale.
	/// </summary>
	public bool UseCamScale = true;
	
	/// <summary>
	/// If true, the background will need to be moved to get back its original position.
	/// </summary>
	public bool NeedRepos = false;
	
	/// <summary>
	/// If true, the background will get a black border on its right.
	/// </summary>
	public bool AddInGameBlackPadding = false;

	#endregion
	
	#region Private variables.
	Mesh					mesh;
	Vector3					initScale;
	Vector3					initPosition;
	Quaternion              initRotation;
	GameObject              blackBorder;
	float 					lastW, lastH;
    #endregion

    public void Awake()
    {
		CreateQuad();
		initScale = transform.localScale;
		initPosition = transform.position;
		initRotation = transform.rotation;
	}
	
    public void Start()
    {
		GetComponent<MeshFilter>().mesh = mesh;
		UpdateScale();
	}
	
    public void Update()
    {
		// Rescales only when the screen size changes; the first size is applied in Start.
		if (Screen.width != lastW || Screen.height != lastH)
        {
            UpdateScale();
        }
	}
	
	/// <summary>
	/// Recomputes from the initial transform each time, so repeated calls never compound the scale
	/// or offset.
	/// </summary>
	void UpdateScale()
    {
		renderer.enabled = PlatformConfig.RealRatio <= hideAboveRatio
						   && PlatformConfig.RealRatio >= hideBelowRatio;
		// Scaling is based on the viewport dimensions. It can differ from the screensize.
		Vector3 scale;
		if (UseCamScale)
        {
			// The viewport size per axis, for a quad built in 0..1 units by default.
			scale = new Vector3(PlatformConfig.ViewW, PlatformConfig.ViewH, 1);
		}
		else
        {
			scale = new Vector3(256, 768, 1);
		}
		transform.localScale = Vector3.Scale(initScale, scale);
		// Equivalent of ScreenToWorldPoint(0,0,distance=camera.transform.position.z)
		transform.position =
			Vector3.Scale(Vector3.Scale(initPosition, scale) + camera.transform.position,
						  new Vector3(1,1,0)) +
			Vector3.forward * initPosition.z;
		// Repositionning the bg to get from 3:2 to 4:3.
		if (NeedRepos)
			transform.position += new Vector3(-transform.localScale.x/3f,0,0);
		// Rotations compose from the initial value each call, so they do not pile up.
		transform.rotation = initRotation * camera.transform.rotation;
		
		// Add a black border on the right.
		if (AddInGameBlackPadding)
        {
			// The border is rebuilt on each rescale; the old one is destroyed first so only one
			// exists.
			if (blackBorder != null)
				Destroy(blackBorder);
			blackBorder = Instantiate(AssetLoader.Load<GameObject>("BlackBorder")) as GameObject;
			blackBorder.transform.localScale = new Vector3(1024,1024,1);
			// Put the black bands near the player screen.
			if (transform.position.x < Screen.width/2)
				blackBorder.transform.position = new Vector3((transform.position.x)+transform.localScale.x*2f/3f-blackBorder.transform.localScale.x/2f, -Screen.height/2, transform.position.z);
			else
				blackBorder.transform.position = new Vector3((transform.position.x)+transform.localScale.x*2f/3f+blackBorder.transform.localScale.x/2f, -Screen.height/2, transform.position.z);
		}
		
		lastW = Screen.width;
		lastH = Screen.height;
	}
	
	/// <summary>
	/// Creates a simple quad.
	/// </summary>
	void CreateQuad()
    {
		// Vertex order must match the uvs order and the two triangles in indices.
		Vector3[] vertices = new Vector3[]{
			new Vector3 (area.xMax, area.yMax, 0),
			new Vector3 (area.xMax, area.yMin, 0),
			new Vector3 (area.xMin, area.yMax, 0),
			new Vector3 (area.xMin, area.yMin, 0)
			};
        Vector2[] uvs = new Vector2[]{
			new Vector2 (uv.xMax, uv.yMax),
			new Vector2 (uv.xMax, uv.yMin),
			new Vector2 (uv.xMin, uv.yMax),
			new Vector2 (uv.xMin, uv.yMin)
			};
		int[] indices = new int[]{
			0, 1, 2,
			2, 1, 3
			};
		
		// Set Mesh data
		mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = indices;
	}
	
	void OnDestroy()
    {
		Destroy(blackBorder);
    }
}
