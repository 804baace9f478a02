// Stand-in for the Android in-app billing plugin's event holder (the object the native side sends its
// messages to). Billing answers unpaid: the failures that IABAndroid queues arrive on the next frame; a
// success only when a test sends the plugin's message itself.
using System;
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{
    public static event Action transactionsRestoredEvent;
    public static event Action<string> transactionRestoreFailedEvent;
    public static event Action<string> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;

    private void Awake()
    {
        gameObject.name = GetType().ToString();
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        foreach (string[] answer in IABAndroid.Answers.ToArray())
        {
            if (int.Parse(answer[0]) < Time.frameCount)
            {
                IABAndroid.Answers.Remove(answer);
                SendMessage(answer[1], answer[2]);
            }
        }
    }

    public void transactionsRestored(string empty)
    {
        if (transactionsRestoredEvent != null)
        {
            transactionsRestoredEvent();
        }
    }

    public void transactionRestoreFailed(string error)
    {
        if (transactionRestoreFailedEvent != null)
        {
            transactionRestoreFailedEvent(error);
        }
    }

    public void purchaseSucceeded(string productId)
    {
        if (purchaseSucceededEvent != null)
        {
            purchaseSucceededEvent(productId);
        }
    }

    public void purchaseFailed(string error)
    {
        if (purchaseFailedEvent != null)
        {
            purchaseFailedEvent(error);
        }
    }
}
