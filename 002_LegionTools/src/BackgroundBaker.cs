/*
 * Bakes the level background and its decor sprites into textures, then throws the separate objects
 * away. OnDecorsLoaded starts a coroutine that waits for the end of the frame and builds one quad
 * per decor element under a temporary container. Prefab cameras then render everything into
 * textures: numbered render sets on mobile and in the non-desktop editor, or one 2048 texture on
 * desktop. Afterwards the coroutine destroys the container and the source background, frees unused
 * assets, starts sprite preloading and destroys itself. In the level editor the object removes
 * itself at Start.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BackgroundBaker : MonoBehaviour
{
	public GameObject BackgroundGameObject ;
	public IList<string> mDecorNames = new List<string>() ;

	/// <summary>
	/// Creates the numbered background and camera prefabs and registers the background material. On
	/// Android the camera's pixels are read into a new texture the size of the material's current
	/// main texture, and that texture replaces it. On other platforms the camera only renders. The
	/// camera object is destroyed and the background copy is kept.
	/// </summary>
	public static void Render(int index)
	{
		GameObject backgroundRT = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("BackgroundRT/BackgroundRT" + index)) as GameObject ; 
		GameObject cameraRT = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("BackgroundRT/CameraRT" + index)) as GameObject ;
		EclipseHandler.Instance().RegisterMaterial(backgroundRT.renderer.sharedMaterial) ;

		if (Application.platform == RuntimePlatform.Android)
		{
			cameraRT.camera.RenderDontRestore();	          	
			// Copy the render target's pixels into the background texture in the material's main texture slot
			Rect pixelRect = cameraRT.camera.pixelRect;
			
			Texture2D newTex = new Texture2D(backgroundRT.renderer.sharedMaterial.mainTexture.width, backgroundRT.renderer.sharedMaterial.mainTexture.height, TextureFormat.RGB24, false);
			newTex.filterMode = FilterMode.Bilinear;
			newTex.wrapMode = TextureWrapMode.Clamp;
			newTex.anisoLevel = 0;
			
			newTex.ReadPixels(pixelRect, 0, 0, false);
			newTex.Apply();
			
			backgroundRT.renderer.sharedMaterial.mainTexture = newTex;
		}
		else
		{
			cameraRT.camera.Render() ;
		}
		UnityEngine.Object.Destroy(cameraRT) ;
		cameraRT = null;
	}
	
	public void OnDecorsLoaded(IList<string> managerList)
	{
		StartCoroutine(doRenderLater());
	}
	
	private IEnumerator doRenderLater()
	{
		yield return new WaitForEndOfFrame();
		
		GameObject background = BackgroundGameObject ;
		// With no background assigned nothing is baked, and the baker object is not destroyed.
		if(background != null)
		{
			// Give the world the opportunity to clean up around the black background pack
			AsyncOperation op = Resources.UnloadUnusedAssets() ;
			while(!op.isDone)
			{ yield return 0; }  
			GC.Collect() ;
		
			DateTime startTime = DateTime.Now ;
			background.layer = LayerMask.NameToLayer("BackgroundAndDecor") ;
		
			// Elements are sorted by layer, lowest first. The layer also sets depth as z = layer *
			// -0.1, so layer 3 sits at z -0.3.
			LevelElementFactory.DecorElements.Sort((l1,l2) => l1.layer.CompareTo(l2.layer)) ;
			
			Dictionary<string, Material> materialMap = new Dictionary<string, Material>() ;
		
			GameObject decorContainer = new GameObject("DecorContainer") ;
			decorContainer.layer = LayerMask.NameToLayer("BackgroundAndDecor") ;
		
			foreach(var item in LevelElementFactory.DecorElements)
			{
				SpriteInfo spriteInfo = item.spriteInfo ;
				string materialName = spriteInfo.ManagerInfo.materialName ;
			
				// Materials are cached by manager material name, so decors that share a sprite
				// manager also share one material.
				if(materialMap.ContainsKey(materialName) == false)
				{
					materialMap[materialName] = spriteInfo.ManagerInfo.CreateMaterial() ;
				}
				
				Material decorMaterial = materialMap[materialName] ;
			
				GameObject decorObject = new GameObject() ;
				decorObject.layer = LayerMask.NameToLayer("BackgroundAndDecor") ;
				decorObject.transform.parent = decorContainer.transform ;
			
				Vector3 pos = new Vector3(item.x, -item.y, item.layer * -0.1f) ;
			
				// When not HiDef, positions snap to even units: x 7.4 becomes floor(3.7)*2 = 6,
				// and y -5 becomes ceil(-2.5)*2 = -4.
				if(!PlatformConfig.IsHiDef)
				{
					pos.x = Mathf.Floor(pos.x * 0.5f) * 2 ;
					pos.y = Mathf.Ceil(pos.y * 0.5f) * 2 ;
				}
			
				decorObject.transform.Translate(pos) ;
			
				MeshFilter meshFilter = decorObject.AddComponent<MeshFilter>() ;
				MeshRenderer meshRenderer = decorObject.AddComponent<MeshRenderer>() ;
			
				Mesh mesh = meshFilter.mesh ;
				
				meshRenderer.castShadows = false ;
				meshRenderer.receiveShadows = false ;
	
				meshRenderer.sharedMaterial = decorMaterial ;
	
				InitVertexInfo(mesh) ;
				AddDecorMesh(item, meshRenderer, mesh, decorObject.transform) ;
			}
			
			bool isIphoneEditor = false;
			
			if(Application.isEditor)
			{
				if(!PlatformConfig.IsPCMac)
				{
					isIphoneEditor = true;
				}	
			}
			
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || isIphoneEditor)
			{
				if(PlatformConfig.IsHiDef)
				{
					Render(1) ;
					Render(2) ;
					Render(3) ;
					Render(4) ;
				}
				else
				{
					Render(5) ;
				}
			}
			else
			{
				// On desktop one camera prefab renders into a 2048x2048 render texture. Its pixels
				// are read into a texture of the same size, set on a copied material for the PC
				// background prefab.
				RenderTexture renderTexture = new RenderTexture(2048, 2048, 1) ;
				GameObject cameras = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("BackgroundRT/CameraRTPC")) as GameObject ;
				
				if(GraphicUtils.IsDirect3D)
				{
					cameras.transform.Translate(0.5f, 0.5f, 0) ;
				}
				
				cameras.camera.targetTexture = renderTexture ;
				cameras.camera.RenderDontRestore() ;
				
				Rect pixelRect = cameras.camera.pixelRect ;
				
				GameObject pcBackground = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/BackgroundPC")) as GameObject ;
				Material material = UnityEngine.Object.Instantiate(AssetLoader.Load<Material>("Materials/BackgroundPC")) as Material ;
	
				pcBackground.renderer.sharedMaterial = material ;
	
				Texture2D tex = new Texture2D(2048, 2048, TextureFormat.RGB24, false) ;
				tex.filterMode = FilterMode.Bilinear ;
				tex.anisoLevel = 0 ;
				tex.wrapMode = TextureWrapMode.Clamp ;
	
				material.mainTexture = tex ;
	
				tex.ReadPixels(pixelRect, 0, 0, false);
				tex.Apply();
				
				UnityEngine.Object.Destroy(cameras) ;
				// In the Windows Editor the render texture is kept and a warning is logged.
				// Elsewhere the active target is cleared before the texture is destroyed.
				if(Application.platform != RuntimePlatform.WindowsEditor)
				{
					RenderTexture.active = null ;
					UnityEngine.Object.Destroy(renderTexture) ;
				}
				else
				{
					Debug.LogWarning("A render target was not released on purpose by the background baker in the Windows Editor.");
				}

				EclipseHandler.Instance().RegisterMaterial(material) ;
			}

			// Cleanup the decor container
			UnityEngine.Object.Destroy(decorContainer) ;
			UnityEngine.Object.Destroy(background) ;
			
			// Give the world the opportunity to clean up around the black background pack
			op = Resources.UnloadUnusedAssets() ;
			while(!op.isDone)
			{ yield return 0; }  
			
			GC.Collect() ;
			DateTime endTime = DateTime.Now ;
	
			SpriteSet.DoPreloadInGame();
			UnityEngine.Object.Destroy(gameObject) ;
		}
	}
	
	void Start()
	{
		if (ConfigSwitcher.IsLevelEditor)
		{
			UnityEngine.Object.Destroy(gameObject) ;
		}
	}
	
	/// <summary>
	/// Gives the fresh mesh four placeholder vertices, white colors and the two triangles (0,3,1)
	/// and (3,2,1). This sets up the quad layout that AddDecorMesh later fills with positions and
	/// UVs.
	/// </summary>
	private void InitVertexInfo(Mesh mesh)
	{
		mesh.vertices = new Vector3[]{new Vector3(), new Vector3(), new Vector3(), new Vector3()};
		mesh.colors = new Color[]{Color.white, Color.white, Color.white, Color.white} ;
		mesh.triangles = new int[]{0, 3, 1, 3, 2, 1} ;
	}
	
	/// <summary>
	/// Builds the quad from the first spriteoid of the default animation and writes UV corner and
	/// size back onto that spriteoid. Logical size is scaled by the manager scale and then by
	/// logicalToSize to give the drawn size. For a flipped sprite the x offset is mirrored: drawn
	/// width 40, logical width 30 and offset 4 give 40 - 4 - 30 = 6. The four vertices are x0/y0,
	/// x0/y1, x1/y1 and x1/y0, with each edge aligned.
	/// </summary>
	private void AddDecorMesh(LevelElementFactory.DecorElement item, MeshRenderer meshRenderer, Mesh mesh, Transform transform)
	{
		Texture texture = meshRenderer.sharedMaterial.mainTexture ;

		Spriteoid spriteoid = item.spriteInfo.DefaultAnim.Spriteoids[0] ;
	
		Vector3 pivotOffset = Vector3.zero ;

		spriteoid.corner = PixelCoordToUVCoord(texture, spriteoid.pixelUV);
		spriteoid.size = PixelSpaceToUVSpace(texture, spriteoid.spriteSize);
		
		// Base off design of the level editor
		float scale = item.spriteInfo.ManagerInfo.Scale ;
		float logicalWidth = spriteoid.logicalSize.x * scale;
		float logicalHeight = spriteoid.logicalSize.y * scale;       
		
		float drawnWidth = spriteoid.logicalToSize.x * logicalWidth; 
		float drawnHeight = spriteoid.logicalToSize.y * logicalHeight; 
		
		float offsetX = spriteoid.offset.x ;
		float offsetY = spriteoid.offset.y ;
		
		if(spriteoid.flip)
		{
			offsetX = drawnWidth - offsetX - logicalWidth ;
		}
		
		float x0 = AlignPoint(-offsetX) ;
		float x1 = AlignPoint(x0 + drawnWidth) ;
			
		float y0 = AlignPoint(offsetY) ;
		float y1 = AlignPoint(y0 - drawnHeight) ;
		
		Vector3 min = new Vector3(x0, y0, 0.0f) ;
		Vector3 minymaxx = new Vector3(x0, y1, 0.0f) ;
		Vector3 max = new Vector3(x1, y1, 0.0f) ;
		Vector3 maxxminy = new Vector3(x1, y0, 0.0f) ;
	
		mesh.vertices = new Vector3[]{min + pivotOffset, minymaxx + pivotOffset, max + pivotOffset, maxxminy + pivotOffset};
		
		mesh.uv = new Vector2[]{spriteoid.corner + Vector2.up * spriteoid.size.y, spriteoid.corner, spriteoid.corner + Vector2.right * spriteoid.size.x, spriteoid.corner + spriteoid.size} ;
		
		mesh.RecalculateBounds() ;
	}
	
	private Vector2 PixelSpaceToUVSpace(Texture texture, Vector2 xy)
	{
		float textureWidth = texture.width ;
		float textureHeight = texture.height ;
		
		return new Vector2(xy.x / textureWidth, xy.y / textureHeight) ;
	}
	
	/// <summary>
	/// Flips y after scaling: pixel (64,32) on a 256x128 texture gives (0.25, 1 - 0.25) = (0.25,
	/// 0.75).
	/// </summary>
	private Vector2 PixelCoordToUVCoord(Texture texture, Vector2 xy)
	{
		Vector2 result = PixelSpaceToUVSpace(texture, xy) ;
		result.y = 1.0f - result.y ;
		
		return result ;
	}
	
	/// <summary>
	/// Floors to whole units on HiDef and to even units otherwise. For example, 7.6 becomes 7 on
	/// HiDef but floor(3.8)*2 = 6 otherwise, and -3 becomes floor(-1.5)*2 = -4.
	/// </summary>
	private static float AlignPoint(float point)
	{
		if(!PlatformConfig.IsHiDef)
		{
			point = point * 0.5f ;
		}
		
		point = Mathf.Floor(point) ;
		
		if(!PlatformConfig.IsHiDef)
		{
			point = point * 2 ;
		}
		
		return point ;
	}
}
