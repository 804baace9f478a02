// Stand-in for the Android in-app billing plugin's event holder (the object the native side sends its
// messages to). Billing answers unpaid: its events fire only when a test or the host sends the message.
using System;
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{
    public static event Action transactionsRestoredEvent;
    public static event Action<string> transactionRestoreFailedEvent;

    private void Awake()
    {
        gameObject.name = GetType().ToString();
        DontDestroyOnLoad(gameObject);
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
}
