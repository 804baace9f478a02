/// <summary>
/// A static key-value settings API whose setters discard their values. Its getters return the
/// supplied default, or false, 0 or an empty string, so nothing persists between calls.
/// AppleDemoBuild is always false and isIpadMode is always true.
/// </summary>
public static class LORVOZAConfig
{
    public static bool AppleDemoBuild
    {
        get { return false; }
    }    

    public static bool isIpadMode { get { return true; } }
	
    public static void SetBool(string key, bool value) {}
    
    public static void SetInt(string key, int value) {}

    public static void SetString(string key, string value) {}

    public static bool GetBool(string key, bool defaultValue) { return defaultValue; }
    
    public static int GetInt(string key, int defaultValue) { return defaultValue; }
    
    public static string GetString(string key, string defaultValue) { return defaultValue; }

    public static bool GetBool(string key) { return false; }

    public static int GetInt(string key) { return 0; }

    public static string GetString(string key) { return string.Empty; }
}
