// Stand-in for the Android in-app billing plugin's event holder (the object the native side sends its
// messages to). Billing answers unpaid: no message comes, so its events never fire.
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
}
