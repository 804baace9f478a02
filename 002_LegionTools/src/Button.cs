using UnityEngine;

/// <summary>
/// A push button (the prefab "GUI/Button"): its sprites, its text, and a box collider over the
/// normal sprite. A click (OnHitByRayCast from RayCasterManager) on an enabled, visible button
/// raises OnButtonClicked, then sends OnButtonClicked to the scripts of its object; a tutorial dialog
/// does not take that click as a click to continue (ContinueScript.ClickingOnMenu). While the press
/// lasts, the down sprite shows, unless OverEnabled is off.
/// </summary>
public class Button : MonoBehaviour
{
	public delegate void ButtonEmptyDelegate(Button b);

	/// <summary>
	/// The text of a button, as Init takes it.
	/// </summary>
	public class TextLabel
	{
		public int characterSize;
		public string text = string.Empty;
		public Color color;
		public Font font;
		public Material material;
		public string textMeshPrefab = "Prefabs/ButtonText";
		/// <summary>
		/// The text's offset from the middle of the button, in screen pixels, y down.
		/// </summary>
		public Vector2 position;
		public float pressedPositionScale;
		public float pressedScale;
		public bool textFromLocal;
	}

	/// <summary>
	/// How far the collider reaches past each side of the normal sprite, in pixels.
	/// </summary>
	public class ColliderResize
	{
		public int top;
		public int bottom;
		public int left;
		public int right;
	}

	/// <summary>
	/// Where a button is in depth unless SetZ moves it: in front of the menu backdrop.
	/// </summary>
	private const float DefaultZ = -810f;

	public event ButtonEmptyDelegate OnButtonClicked;

	public bool OverEnabled = true;

	private Sprite mNormal;
	private Sprite mDown;
	private Sprite mDisabled;
	private Vector2 mPosition;
	private float mZ = DefaultZ;
	private ColliderResize mResize = new ColliderResize();
	private Vector2 mLabelOffset;
	private bool mEnabled = true;
	private bool mVisible = true;
	private bool mPressed;

	public global::TextLabel textLabel { get; private set; }

	public Sprite NormalButtonSprite
	{
		get { return mNormal; }
	}

	/// <summary>
	/// Builds the button at position (the top left corner, in screen pixels, y down). Every caller
	/// makes a plain push button (readOnly on, neither a check box nor a radio button, the other
	/// strings and the number blank), so those arguments change nothing; no rollover sprite is
	/// shown on a touch screen.
	/// </summary>
	public void Init(string normalSprite, string downSprite, string rolloverSprite, string disabledSprite, Vector2 position, string action, int id, bool readOnly, bool isCheckBox, bool isRadioButton, string group, string tooltip, TextLabel label)
	{
		mNormal = SpriteSet.InstanciateSprite(normalSprite);
		mDown = CreateHiddenSprite(downSprite);
		mDisabled = CreateHiddenSprite(disabledSprite);
		foreach (Sprite sprite in new Sprite[] { mNormal, mDown, mDisabled })
		{
			if (sprite != null)
			{
				sprite.clientTransform.parent = transform;
			}
		}
		GameObject textObject = new GameObject("Text");
		textObject.transform.parent = transform;
		textLabel = textObject.AddComponent<global::TextLabel>();
		textLabel.text = label.text;
		textLabel.characterSize = label.characterSize;
		textLabel.textFromLocal = label.textFromLocal;
		textLabel.textMeshPrefab = label.textMeshPrefab;
		textLabel.material = label.material;
		textLabel.font = label.font;
		textLabel.color = label.color;
		textLabel.Recreate();
		mLabelOffset = label.position;
		SetButtonPosition(position);
	}

	private static Sprite CreateHiddenSprite(string name)
	{
		return string.IsNullOrEmpty(name) ? null : SpriteSet.InstanciateSprite(name, false);
	}

	public void SetButtonPosition(Vector2 position)
	{
		mPosition = position;
		Place();
	}

	public void SetZ(float z)
	{
		mZ = z;
		Place();
	}

	public void SetColliderResize(ColliderResize resize)
	{
		mResize = resize;
		Place();
	}

	public void SetDrawLayer(int layer)
	{
		foreach (Sprite sprite in new Sprite[] { mNormal, mDown, mDisabled })
		{
			if (sprite != null)
			{
				sprite.SetDrawLayer(layer);
			}
		}
	}

	public void SetEnabled(bool enabled)
	{
		mEnabled = enabled;
		ShowSprite();
	}

	public void SetVisible(bool visible)
	{
		mVisible = visible;
		textLabel.gameObject.SetActive(visible);
		GetComponent<BoxCollider>().enabled = visible;
		ShowSprite();
	}

	/// <summary>
	/// Frees the sprites; the caller destroys the object.
	/// </summary>
	public void FreeButton()
	{
		foreach (Sprite sprite in new Sprite[] { mNormal, mDown, mDisabled })
		{
			if (sprite != null)
			{
				sprite.FreeSprite();
			}
		}
		mNormal = mDown = mDisabled = null;
	}

	/// <summary>
	/// The object sits at the top left corner of the normal sprite; the collider covers the sprite
	/// and the resize margins, and the text is centred on the sprite, in front of it.
	/// </summary>
	private void Place()
	{
		transform.position = new Vector3(mPosition.x, -mPosition.y, mZ);
		foreach (Sprite sprite in new Sprite[] { mNormal, mDown, mDisabled })
		{
			if (sprite != null)
			{
				sprite.SetPosition(mPosition);
				sprite.SetZ(mZ);
			}
		}
		float width = mNormal.width;
		float height = mNormal.height;
		BoxCollider box = GetComponent<BoxCollider>();
		box.center = new Vector3(width / 2f + (mResize.right - mResize.left) / 2f, -height / 2f - (mResize.bottom - mResize.top) / 2f, 0f);
		box.size = new Vector3(width + mResize.left + mResize.right, height + mResize.top + mResize.bottom, 0f);
		textLabel.transform.localPosition = new Vector3(width / 2f + mLabelOffset.x, -height / 2f - mLabelOffset.y, -1f);
	}

	private void ShowSprite()
	{
		Sprite shown = !mEnabled && mDisabled != null ? mDisabled : mPressed && mDown != null ? mDown : mNormal;
		foreach (Sprite sprite in new Sprite[] { mNormal, mDown, mDisabled })
		{
			if (sprite != null)
			{
				sprite.hidden = !mVisible || sprite != shown;
			}
		}
	}

	private void OnHitByRayCast()
	{
		if (!mEnabled || !mVisible)
		{
			return;
		}
		mPressed = OverEnabled;
		ShowSprite();
		ContinueScript.ClickingOnMenu = true;
		if (OnButtonClicked != null)
		{
			OnButtonClicked(this);
		}
		gameObject.SendMessage("OnButtonClicked", SendMessageOptions.DontRequireReceiver);
	}

	private void Update()
	{
		if (mPressed && !Input.GetMouseButton(0))
		{
			mPressed = false;
			ShowSprite();
		}
	}
}
