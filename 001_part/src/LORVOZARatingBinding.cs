/*
 * Six static rating calls, including significant-event reporting and reset. Every body is empty,
 * so each call has no effect.
 */
using UnityEngine;

public class LORVOZARatingBinding
{
    public static void UDIDPosting() { }

    public static void Init() { }

    public static void UserDidSignificantEvent(bool canPrompt) { }

    public static void Reset() { }

    public static void Immediate() { }

    public static void RateNowButton() { }
}
