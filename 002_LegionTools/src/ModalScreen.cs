/*
 * Builds the dialog at run time rather than from the prefab: SetScreen makes a localized question
 * label and two buttons, all children of this object. The screen argument has only one value, so
 * every call builds the same question and buttons. The buttons are made from the "GUI/Button"
 * prefab with the same font, material and colour as the question. Their click handlers are the
 * dialog's own methods, so whatever the player chooses ends inside this class.
 */
using UnityEngine;

/// <summary>
/// A dialog over the screen (the prefab "ModalScreen"), named "ModalScreen" while it is open so
/// that the screens under it can tell. Its collider takes the clicks that miss its buttons.
/// </summary>
public class ModalScreen : MonoBehaviour
{
	public enum ScreenType
	{
		AskForQuit
	}

	/// <summary>
	/// The question sits at this z and the buttons at one less (Z - 1).
	/// </summary>
	private const float Z = -890f;

	private GameObject mQuestion;
	private GameObject mYesButton;
	private GameObject mNoButton;

	private void Awake()
	{
		gameObject.name = "ModalScreen";
	}

	/// <summary>
	/// AskForQuit: the quit question; YES quits the game, NO closes the dialog.
	/// </summary>
	public void SetScreen(ScreenType screen)
	{
		// Calling SetScreen again on the same dialog would add a second label and pair of buttons,
		// and the fields would keep only the newest ones.
		mQuestion = new GameObject("CONFIRM_QUIT");
		mQuestion.transform.parent = transform;
		mQuestion.transform.position = new Vector3(512f, -300f, Z);
		TextLabel question = mQuestion.AddComponent<TextLabel>();
		question.text = "CONFIRM_QUIT";
		question.characterSize = 28;
		question.textFromLocal = true;
		question.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
		question.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		question.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		question.color = GUIConstant.RED_CONTINUE;
		question.WrapText = true;
		question.MaxWidth = 400f;
		question.Recreate();
		// Both buttons share y 400 and sit 288 pixels apart in x.
		mYesButton = CreateButton(new Vector2(240f, 400f), "YES", OnYesClicked);
		mNoButton = CreateButton(new Vector2(528f, 400f), "NO", OnNoClicked);
	}

	private GameObject CreateButton(Vector2 position, string locale, Button.ButtonEmptyDelegate buttonDelegate)
	{
		GameObject buttonObject = Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
		buttonObject.transform.parent = transform;
		Button button = buttonObject.GetComponent<Button>();
		Button.TextLabel label = new Button.TextLabel();
		label.characterSize = 28;
		label.text = locale;
		label.textFromLocal = true;
		label.color = GUIConstant.RED_CONTINUE;
		label.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		label.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		button.Init("button_main_big_normal", "button_main_big_down", "button_main_big_rollover", "button_main_big_disable", position, string.Empty, 0, true, false, false, string.Empty, string.Empty, label);
		button.SetZ(Z - 1f);
		// The handlers take the clicked Button, which the YES and NO handlers do not use.
		button.OnButtonClicked += buttonDelegate;
		return buttonObject;
	}

	private void OnYesClicked(Button button)
	{
		Application.Quit();
	}

	private void OnNoClicked(Button button)
	{
		// Each Button is freed before the dialog object is destroyed; the buttons and label are
		// its children, so they are destroyed with it.
		mYesButton.GetComponent<Button>().FreeButton();
		mNoButton.GetComponent<Button>().FreeButton();
		Destroy(gameObject);
	}
}
