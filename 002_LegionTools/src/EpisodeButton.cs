using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The behaviour of a BUY button: a click on its Button buys gamecontent through the platform's
/// store (the subclass), with the other buttons of the screen disabled until the store answers.
/// Once bought, the content is marked purchased and saved, and reloadDelegate runs; a failure is
/// shown in an alert.
/// </summary>
public abstract class EpisodeButton : MonoBehaviour
{
	public delegate void ReloadDelegate();

	public EpisodesManager.GameContent gamecontent;

	public ReloadDelegate reloadDelegate;

	public List<Button> buttons = new List<Button>();

	public void Init()
	{
		GetComponent<Button>().OnButtonClicked += OnBuyClicked;
	}

	/// <summary>
	/// Asks the store for gamecontent; the answer comes to OnPurchaseSucceeded or OnPurchaseFailed.
	/// </summary>
	protected abstract void Purchase();

	private void OnBuyClicked(Button button)
	{
		SetButtonsEnabled(false);
		Purchase();
	}

	protected void OnPurchaseSucceeded()
	{
		SaveGameGlobals.Instance.DLCPurchased[gamecontent.SaveGameIndex] = 1;
		SaveGameGlobals.Instance.Save();
		SetButtonsEnabled(true);
		if (reloadDelegate != null)
		{
			reloadDelegate();
		}
	}

	protected void OnPurchaseFailed(string error)
	{
		SetButtonsEnabled(true);
		EtceteraWrapper.showAlertWithTitleMessageAndButton(LocalizationManager.GetLocalizedText("PURCHASE_FAILED_TITLE").str, error, LocalizationManager.GetLocalizedText("OK").str);
	}

	private void SetButtonsEnabled(bool enabled)
	{
		foreach (Button button in buttons)
		{
			button.SetEnabled(enabled);
		}
	}
}
