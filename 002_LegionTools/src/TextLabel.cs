using UnityEngine;

/// <summary>
/// A text on screen, built by Recreate from the settings below: a text mesh made from the prefab
/// textMeshPrefab, placed at this object, with the text scaled to characterSize (a text mesh of
/// scale 1 is size 100) and wrapped to MaxWidth when WrapText is set. With textFromLocal, text is a
/// localization key.
/// </summary>
public class TextLabel : MonoBehaviour
{
	public string text = string.Empty;
	public int characterSize;
	public bool textFromLocal;
	public string textMeshPrefab;
	public Material material;
	public Font font;
	public Color color;
	public bool WrapText;
	public float MaxWidth;

	public TextMesh textMesh { get; private set; }

	public bool TextFromLocal
	{
		get { return textFromLocal; }
		set { textFromLocal = value; }
	}

	/// <summary>
	/// The text shown (localized and wrapped). Setting it shows the new text at once.
	/// </summary>
	public string Text
	{
		get { return textMesh == null ? string.Empty : textMesh.text; }
		set
		{
			text = value;
			Recreate();
		}
	}

	/// <summary>
	/// Builds the text mesh on first use, then applies every setting to it.
	/// </summary>
	public void Recreate()
	{
		if (textMesh == null)
		{
			GameObject textObject = Object.Instantiate(AssetLoader.Load<GameObject>(textMeshPrefab)) as GameObject;
			textObject.transform.parent = transform;
			textObject.transform.localPosition = Vector3.zero;
			textMesh = textObject.GetComponent<TextMesh>();
		}
		textMesh.font = font;
		textMesh.renderer.sharedMaterial = material;
		textMesh.renderer.material.color = color;
		textMesh.transform.localScale = Vector3.one * characterSize / 100f;
		textMesh.text = textFromLocal && text.Length > 0 ? LocalizationManager.GetLocalizedText(text).str : text;
		if (WrapText && MaxWidth > 0f)
		{
			StringUtils.WrapText(textMesh, MaxWidth);
		}
	}
}
