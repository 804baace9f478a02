/*
 * Static splash, feedback, NAG and flag-reset calls. All bodies are empty, so none has any effect.
 */
using UnityEngine;

public class LORVOZASplashBinding
{
    public static void StartSplash() { }

    public static void StartFeedback() { }

    public static void StartNAG() { }

    public static void ResetSendedFlag() { }
}
