// Stand-in for the Etcetera plugin's event holder: its events fire only when a test or the host raises them.
using System;
using UnityEngine;

public class EtceteraManager
{
    public static event Action<string> mailComposerFinished;

    /// <summary>Stand-in only: the mail composer closes with that result ("Sent", "Cancelled", ...).</summary>
    public static void FinishMailComposer(string result)
    {
        Debug.Log("EtceteraManager.mailComposerFinished " + result);
        if (mailComposerFinished != null)
        {
            mailComposerFinished(result);
        }
    }
}
