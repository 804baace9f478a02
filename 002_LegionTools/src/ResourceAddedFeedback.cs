/*
 * Each call makes its own object that moves an icon and its text up by Rise pixels over Duration
 * seconds, then frees both.
 */
using UnityEngine;

/// <summary>
/// An icon and a text (e.g. "+50") shown at a building when it gives something: they rise for a
/// moment, then go.
/// </summary>
public class ResourceAddedFeedback : MonoBehaviour
{
	private const float Duration = 1.0f;
	private const float Rise = 40.0f;

	private Sprite mIcon;
	private TextMesh mText;
	private Vector2 mPosition;
	private float mTime;

	public static void CreateFeedback(Vector2 position, string iconName, string text)
	{
		ResourceAddedFeedback feedback = new GameObject("ResourceAddedFeedback").AddComponent<ResourceAddedFeedback>();
		feedback.mPosition = position;
		feedback.mIcon = SpriteSet.InstanciateSprite(iconName, true);
		feedback.mIcon.SetDrawLayer(3);
		feedback.mText = LocalizationManager.CreateEmptyTextMesh("TextLithosBlack", 0.28f).GetComponent<TextMesh>();
		feedback.mText.text = text;
		feedback.Place();
	}

	void Update()
	{
		mTime += Time.deltaTime;
		if (mTime < Duration)
		{
			Place();
			return;
		}
		// The text object is not a child of this object, so it is destroyed on its own.
		mIcon.FreeSprite();
		Destroy(mText.gameObject);
		Destroy(gameObject);
	}

	private void Place()
	{
		// With y pointing down, the center moves up: at mTime 0.5 it is 20 pixels above the start.
		Vector2 center = mPosition - new Vector2(0.0f, Rise * mTime / Duration);
		mIcon.SetCenterPosition(center);
		// The text starts at the icon's right edge; its y is negated.
		mText.transform.position = new Vector3(center.x + mIcon.width * 0.5f, -center.y, mIcon.GetZ());
	}
}
