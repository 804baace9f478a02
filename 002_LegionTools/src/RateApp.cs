/*
 * Shows the store review prompt once, when the world map GUI is found, and destroys itself if the
 * player has rated or a Facebook post object is present. Review callbacks record metrics, and the
 * open-market and don't-ask-again choices set HasRatedGame, which makes the next Update destroy
 * the component.
 */
using UnityEngine;

public class RateApp : MonoBehaviour {
    /// <summary>
    /// Per instance, so each new instance can prompt once.
    /// </summary>
    private bool Shown = false;
 
	void Update () {
        if(GameObject.Find("FacebookPost") || SaveGameGlobals.Instance.HasRatedGame == 1)
        {
            Destroy(gameObject); // Don't even show.
            return;
        }
        
		if (GameObject.Find("WorldMapGui") && !Shown)
        {
			EtceteraWrapper.askForReviewNow(LocalizationManager.GetLocalizedText("RATE_TITLE").str, LocalizationManager.GetLocalizedText("RATE_MESSAGE").str, AndroidUtils.BundleIdentifier, string.Empty);
			
			SaveGameGlobals.Instance.Save(); MetricsManagerScript.Trigger(Metrics.Event.RatePromptShown);
			
			Shown = true;
		}
	}
    
    void OnEnable()
    {
        // Paired with the removals in OnDisable, so handlers are dropped when the component is
        // disabled or destroyed.
        EtceteraWrapper.askForReviewWillOpenMarketEvent += askForReviewWillOpenMarket;
        EtceteraWrapper.askForReviewRemindMeLaterEvent += askForReviewRemindMeLater;
        EtceteraWrapper.askForReviewDontAskAgainEvent += askForReviewDontAskAgain;
    }

    void OnDisable()
    {
        EtceteraWrapper.askForReviewWillOpenMarketEvent -= askForReviewWillOpenMarket;
        EtceteraWrapper.askForReviewRemindMeLaterEvent -= askForReviewRemindMeLater;
        EtceteraWrapper.askForReviewDontAskAgainEvent -= askForReviewDontAskAgain;
    }


    void askForReviewWillOpenMarket()
    {
        MetricsManagerScript.Trigger(Metrics.Event.RatePromptWillOpenMarket);
        SaveGameGlobals.Instance.HasRatedGame = 1;
    }


    void askForReviewRemindMeLater()
    {
        // Leaves HasRatedGame unset, so a later instance can prompt again.
        MetricsManagerScript.Trigger(Metrics.Event.RatePromptRemindMeLater);
    }


    void askForReviewDontAskAgain()
    {
        MetricsManagerScript.Trigger(Metrics.Event.RatePromptDontAskAgain);
        SaveGameGlobals.Instance.HasRatedGame = 1;
    }
}
