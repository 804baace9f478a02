/// <summary>
/// Returns the marker string "%% ERROR &lt;key&gt; %%" for every key and language code, with size
/// set to 0.
/// </summary>
public static class WSLocaleBindings {
    public static string GetLocalizedString(string key, string langCode) {
        var dummy = 0;
        return GetLocalizedString(key, out dummy, langCode);
    }

    public static string GetLocalizedString(string key, out int size,string langCode) {

        size = 0;

        return  "%% ERROR " + key + " %%";
    }



}
