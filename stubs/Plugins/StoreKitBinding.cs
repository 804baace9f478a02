// Stand-in for the StoreKit (iOS billing) plugin binding: unpaid. There are no saved transactions unless a
// test adds some to SavedTransactions.
using System.Collections.Generic;
using UnityEngine;

public class StoreKitBinding
{
    /// <summary>Stand-in only: the transactions the store keeps on the device; empty unless a test adds some.</summary>
    public static readonly List<StoreKitTransaction> SavedTransactions = new List<StoreKitTransaction>();

    public static List<StoreKitTransaction> getAllSavedTransactions()
    {
        Debug.Log("StoreKitBinding.getAllSavedTransactions: " + SavedTransactions.Count);
        return new List<StoreKitTransaction>(SavedTransactions);
    }
}
