/*
 * Asks the player's e-mail address through a native text prompt and, once one is entered,
 * registers it with the metrics server and marks the player subscribed; Subscribe hooks both
 * prompt events and either outcome unhooks them.
 */
using UnityEngine;

/// <summary>
/// The newsletter: Subscribe asks the player's e-mail address in a native prompt and registers it
/// with the metrics server.
/// </summary>
public class Newsletter : NewsletterInstance
{
	private static Newsletter instance;

	private bool mSubscribed;

	public static NewsletterInstance Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Newsletter();
			}
			return instance;
		}
	}

	public void Subscribe()
	{
		EtceteraWrapper.promptFinishedWithTextEvent += OnAddressEntered;
		EtceteraWrapper.promptCancelledEvent += OnCancelled;
		EtceteraWrapper.showField(LocalizationManager.GetLocalizedText("NEWSLETTER_QUESTION").str, string.Empty, string.Empty, string.Empty, LocalizationManager.GetLocalizedText("OK").str, LocalizationManager.GetLocalizedText("Cancel_button_title").str);
	}

	public bool IsSubscribed()
	{
		return mSubscribed;
	}

	private void OnAddressEntered(string address)
	{
		// Unhooks both prompt handlers first, so a later Subscribe does not add a second copy of
		// them.
		OnCancelled();
		MetricsManagerScript.RegisterNewsletter(address);
		mSubscribed = true;
	}

	private void OnCancelled()
	{
		EtceteraWrapper.promptFinishedWithTextEvent -= OnAddressEntered;
		EtceteraWrapper.promptCancelledEvent -= OnCancelled;
	}
}
