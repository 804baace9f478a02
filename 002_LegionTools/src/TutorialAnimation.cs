using LegionTools.Tutorial;
using UnityEngine;

/// <summary>
/// The tutorial's arrow, on the level's object "TutorialAnimation": one at a time, the sprite
/// "tuto1_" + its type, its top left corner at the place given (screen pixels, y down).
/// </summary>
public class TutorialAnimation : MonoBehaviour
{
	private Sprite mArrow;

	public void DisplayTutorialAnimation(Vector2 position, TutorialAnimationType type)
	{
		HideTutorialAnimation();
		mArrow = SpriteSet.InstanciateSprite("tuto1_" + type);
		mArrow.SetPosition(position);
		mArrow.SetZ(-740f);
	}

	public void HideTutorialAnimation()
	{
		if (mArrow != null)
		{
			mArrow.FreeSprite();
			mArrow = null;
		}
	}
}
