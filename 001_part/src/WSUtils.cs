/// <summary>
/// Returns an empty string as the bundle version.
/// </summary>
public static class WSUtils {

    public static string GetBundleVersion() {
        return string.Empty;
    }

}
