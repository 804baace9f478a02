// The scenes of the build, as the Unity player would have them: each builder creates the root objects
// that the game's code expects or looks up by name.
using UnityEngine;

public static class PlayerScenes
{
    public const string First = "AppInit";

    public static void Register()
    {
        UnityHost.RegisterScene("AppInit", () => { });
    }

    /// <summary>What the native side does once the boot is done.</summary>
    public static void AfterBoot()
    {
    }
}
