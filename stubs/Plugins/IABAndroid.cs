// Stand-in for the Android in-app billing plugin binding: calls are recorded in Calls and logged. Billing
// answers unpaid: a purchase or a restore fails, the store's answer reaching IABAndroidManager on the next
// frame as the native message would.
using System.Collections.Generic;
using UnityEngine;

public class IABAndroid
{
    public static readonly List<string> Calls = new List<string>();

    /// <summary>The store's answers not yet delivered: the frame asked, the message and its argument.</summary>
    internal static readonly List<string[]> Answers = new List<string[]>();

    public static void purchaseProduct(string productId)
    {
        Record("purchaseProduct " + productId);
        Answer("purchaseFailed", "Billing is not available on this device.");
    }

    public static void restoreTransactions()
    {
        Record("restoreTransactions");
        Answer("transactionRestoreFailed", "Billing is not available on this device.");
    }

    private static void Answer(string message, string argument)
    {
        Answers.Add(new[] { Time.frameCount.ToString(), message, argument });
    }

    private static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("IABAndroid." + call);
    }
}
