// Stand-in for the Etcetera plugin's native dialogs (activity view, alerts, prompts, review, web view,
// mail): records each call in Calls and logs it; shows nothing. The open alert and prompt are kept for the
// host to show; its events fire only when the host or a test answers.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EtceteraWrapper
{
    /// <summary>The calls made, e.g. "showActivityView Loading"; tests read and clear it.</summary>
    public static readonly List<string> Calls = new List<string>();

    /// <summary>The text of the activity view on screen, or null when none is.</summary>
    public static string ActivityView;

    /// <summary>Stand-in only: the open alert (title, message, button), or null.</summary>
    public static string[] Alert;

    /// <summary>Stand-in only: the open text prompt (title, OK button, cancel button), or null.</summary>
    public static string[] Prompt;

    /// <summary>Stand-in only: the open review request (title, message), or null.</summary>
    public static string[] Review;

    public static event Action<string> promptFinishedWithTextEvent;
    public static event Action promptCancelledEvent;
    public static event Action askForReviewWillOpenMarketEvent;
    public static event Action askForReviewRemindMeLaterEvent;
    public static event Action askForReviewDontAskAgainEvent;

    public static void showActivityView(string label, bool deterministic = false)
    {
        ActivityView = label;
        Record("showActivityView " + label);
    }

    public static void hideActivityView()
    {
        ActivityView = null;
        Record("hideActivityView");
    }

    public static void showAlertWithTitleMessageAndButton(string title, string message, string buttonTitle)
    {
        Alert = new[] { title, message, buttonTitle };
        Record("showAlertWithTitleMessageAndButton " + title + "|" + message + "|" + buttonTitle);
    }

    public static void showField(string title, string placeholder, string label, string text, string okButton, string cancelButton)
    {
        Prompt = new[] { title, okButton, cancelButton };
        Record("showField " + title);
    }

    /// <summary>No mail account on this machine.</summary>
    public static bool isEmailAvailable()
    {
        Record("isEmailAvailable");
        return false;
    }

    public static void showMailComposer(string toAddress, string subject, string body, bool isHTML)
    {
        Record("showMailComposer " + subject);
    }

    public static void showWebView(string url)
    {
        Record("showWebView " + url);
    }

    public static void askForReviewNow(string title, string message, string appIdentifier, string unused)
    {
        Review = new[] { title, message };
        Record("askForReviewNow " + appIdentifier);
    }

    /// <summary>Stand-in only: the player answers the review request with one of ReviewAnswers.</summary>
    public static void AnswerReview(string answer)
    {
        Review = null;
        Record("(review answered) " + answer);
        Action answered = answer == ReviewAnswers[0] ? askForReviewWillOpenMarketEvent
            : answer == ReviewAnswers[1] ? askForReviewRemindMeLaterEvent : askForReviewDontAskAgainEvent;
        if (answered != null)
        {
            answered();
        }
    }

    /// <summary>Stand-in only: the review request's buttons: open the market, remind me later, don't ask again.</summary>
    public static readonly string[] ReviewAnswers = { "Rate", "Later", "Never" };

    /// <summary>Stand-in only: the player presses the alert's button.</summary>
    public static void AnswerAlert()
    {
        Alert = null;
        Record("(alert answered)");
    }

    /// <summary>Stand-in only: the player types the text into the prompt and confirms it.</summary>
    public static void AnswerPrompt(string text)
    {
        Prompt = null;
        Record("(prompt answered) " + text);
        if (promptFinishedWithTextEvent != null)
        {
            promptFinishedWithTextEvent(text);
        }
    }

    /// <summary>Stand-in only: the player cancels the prompt.</summary>
    public static void CancelPrompt()
    {
        Prompt = null;
        Record("(prompt cancelled)");
        if (promptCancelledEvent != null)
        {
            promptCancelledEvent();
        }
    }

    private static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("EtceteraWrapper." + call);
    }
}
