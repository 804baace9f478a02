using UnityEngine;

/// <summary>
/// A sprite sheet: its texture and whether the level (rather than the menus) uses it.
/// </summary>
public class SpriteManagerInfo
{
    public string materialName;
    /// <summary>
    /// In-game sheets are loaded by SpriteSet.DoPreloadInGame and released between levels.
    /// </summary>
    public bool InGame;
    /// <summary>
    /// Size of the sheet's art relative to the layout.
    /// </summary>
    public float Scale = 1f;

    /// <summary>
    /// A new material showing the sheet's texture.
    /// </summary>
    public Material CreateMaterial()
    {
        Material material = new Material(Shader.Find("Transparent/VertexLit"));
        material.name = materialName;
        material.mainTexture = AssetLoader.Load<Texture2D>(materialName);
        return material;
    }
}
