/// <summary>
/// Declares enums for build and player settings: Android and iOS SDK, device and graphics targets,
/// build targets and options, aspect ratios, orientations, stripping and script optimization.
/// Numeric values are written out explicitly and often leave gaps, so integers cast to these enums
/// must match them as written.
/// </summary>
public static class EditorEnums {
    /// <summary>
    /// Each value equals its API level number, e.g. AndroidApiLevel9 = 9.
    /// </summary>
    public enum AndroidSdkVersions {
        AndroidApiLevel6 = 6,
        AndroidApiLevel7 = 7,
        AndroidApiLevel8 = 8,
        AndroidApiLevel9 = 9,
        AndroidApiLevel10 = 10,
        AndroidApiLevel11 = 11,
        AndroidApiLevel12 = 12,
        AndroidApiLevel13 = 13,
        AndroidApiLevel14 = 14

    }
    public enum AndroidTargetDevice {
        ARMv7 = 0,
        ARMv6WithVFP = 1

    }
    public enum AndroidTargetGraphics {
        OpenGLES_1_x = 0,
        OpenGLES_2_0 = 1

    }
    /// <summary>
    /// Starts at 1; the default value 0 is not a named member.
    /// </summary>
    public enum ApiCompatibilityLevel {
        NET_2_0 = 1,
        NET_2_0_Subset = 2

    }
    public enum AspectRatio {
        AspectOthers = 0,
        Aspect4by3 = 1,
        Aspect5by4 = 2,
        Aspect16by10 = 3,
        Aspect16by9 = 4

    }
    /// <summary>
    /// Apart from StripDebugSymbols = 0, values are powers of two, so options combine by bitwise
    /// OR, e.g. Development | AllowDebugging = 1 | 512 = 513, though the enum lacks [Flags].
    /// </summary>
    public enum BuildOptions {
        StripDebugSymbols = 0,
        Development = 1,
        AutoRunPlayer = 4,
        ShowBuiltPlayer = 8,
        BuildAdditionalStreamedScenes = 16,
        AcceptExternalModificationsToPlayer = 32,
        InstallInBuildFolder = 64,
        WebPlayerOfflineDeployment = 128,
        ConnectWithProfiler = 256,
        AllowDebugging = 512,
        SymlinkLibraries = 1024,
        UncompressedAssetBundle = 2048,
        ConnectToHost = 4096,
        DeployOnline = 8192,
        StripPhysics = 16384

    }
    /// <summary>
    /// Numbering has gaps, for example no 12 or 15.
    /// </summary>
    public enum BuildTarget {
        StandaloneOSXIntel = 4,
        StandaloneWindows = 5,
        WebPlayer = 6,
        WebPlayerStreamed = 7,
        Wii = 8,
        iPhone = 9,
        PS3 = 10,
        XBOX360 = 11,
        Android = 13,
        StandaloneGLESEmu = 14,
        NaCl = 16,
        StandaloneLinux = 17,
        FlashPlayer = 18,
        StandaloneWindows64 = 19

    }
    /// <summary>
    /// Skips 8, 10 and 11.
    /// </summary>
    public enum BuildTargetGroup {
        Unknown = 0,
        Standalone = 1,
        WebPlayer = 2,
        Wii = 3,
        iPhone = 4,
        PS3 = 5,
        XBOX360 = 6,
        Android = 7,
        GLESEmu = 9,
        FlashPlayer = 12

    }
    public enum NETVersion {
        NET_1_1 = 0,
        NET_2_1 = 1

    }
    public enum ScriptCallOptimizationLevel {
        SlowAndSafe = 0,
        FastButNoExceptions = 1

    }
    public enum StrippingLevel {
        Disabled = 0,
        StripAssemblies = 1,
        StripByteCode = 2,
        UseMicroMSCorlib = 3

    }
    public enum UIOrientation {
        Portrait = 0,
        PortraitUpsideDown = 1,
        LandscapeRight = 2,
        LandscapeLeft = 3,
        AutoRotation = 4

    }
    /// <summary>
    /// Device and simulator entries alternate for each version from 10 to 17; Latest and Unknown
    /// sit apart at 988, 989 and 999.
    /// </summary>
    public enum iOSSdkVersion {
        iOS_4_0 = 10,
        iOSSimulator_4_0 = 11,
        iOS_4_1 = 12,
        iOSSimulator_4_1 = 13,
        iOS_4_2 = 14,
        iOSSimulator_4_2 = 15,
        iOS_4_3 = 16,
        iOSSimulator_4_3 = 17,
        iOSLatest = 988,
        iOSSimulatorLatest = 989,
        Unknown = 999,

    }
    public enum iOSTargetDevice {
        iPhoneOnly = 0,
        iPadOnly = 1,
        iPhoneAndiPad = 2

    }
    /// <summary>
    /// Values for 4.0 to 4.3 (10, 12, 14, 16) equal the matching device values in iOSSdkVersion.
    /// </summary>
    public enum iOSTargetOSVersion {
        iOS_3_0 = 4,
        iOS_3_1 = 5,
        iOS_3_1_2 = 6,
        iOS_3_1_3 = 7,
        iOS_3_2 = 8,
        iOS_4_0 = 10,
        iOS_4_1 = 12,
        iOS_4_2 = 14,
        iOS_4_3 = 16,
        Unknown = 999,

    }
    public enum iOSTargetPlatform {
        ARMv6 = 0,
        ARMv6AndARMv7 = 1,
        ARMv7 = 2

    }
    public enum iOSTargetResolution {
        Native = 0,
        Standard = 1,
        HD = 2

    }
}
