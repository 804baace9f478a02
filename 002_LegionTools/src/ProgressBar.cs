using UnityEngine;

/// <summary>
/// A bar (the prefab "GUI/ProgressBar") showing a value from 0 to 1 that it reads each frame from
/// its delegate: the back sprite, and on it, inset, the front sprite (the warning sprite when red)
/// cut to what is left (1 - value), from the bar's start.
/// </summary>
public class ProgressBar : MonoBehaviour
{
	public delegate float ProgressBarDelegate();

	public enum Orientation
	{
		Vertical,
	}

	/// <summary>
	/// Empty: the bar shrinks as the value grows.
	/// </summary>
	public enum Direction
	{
		Empty,
	}

	public enum BarColor
	{
		gray,
		red,
		blue,
	}

	private Sprite mBack;
	private Sprite mWarning;
	private Sprite mFront;
	private Vector2 mPosition;
	private Vector2 mInset;
	private Vector2 mFullSize;
	private ProgressBarDelegate mDelegate;

	/// <summary>
	/// Where the bar starts: its bottom left corner, in screen pixels, y down.
	/// </summary>
	public Vector2 ScreenPosition
	{
		get { return mPosition; }
	}

	/// <summary>
	/// The front and warning sprites lie inset from the back's bottom left corner, at position; the
	/// (vertical) bar rises from there.
	/// </summary>
	public void Init(string backSprite, string warningSprite, string frontSprite, Vector2 position, Vector2 inset, Orientation orientation, Direction direction)
	{
		mBack = SpriteSet.InstanciateSprite(backSprite);
		mWarning = SpriteSet.InstanciateSprite(warningSprite, false);
		mFront = SpriteSet.InstanciateSprite(frontSprite);
		mPosition = position;
		mInset = inset;
		mFullSize = new Vector2(mFront.width, mFront.height);
		mBack.SetPosition(position.x, position.y - mBack.height);
	}

	public void SetDelegate(ProgressBarDelegate progressDelegate)
	{
		mDelegate = progressDelegate;
	}

	public void ChangeColor(BarColor color)
	{
		mWarning.hidden = color != BarColor.red;
		mFront.hidden = color == BarColor.red;
		mFront.SetColor(color == BarColor.gray ? Color.gray : Color.white);
	}

	private void Update()
	{
		Vector2 size = new Vector2(mFullSize.x, mFullSize.y * (1f - Mathf.Clamp01(mDelegate())));
		foreach (Sprite bar in new Sprite[] { mFront, mWarning })
		{
			bar.SetSizeXY(size.x, size.y);
			bar.SetPosition(mPosition.x + mInset.x, mPosition.y - mInset.y - size.y);
		}
	}
}
