/*
 * Maps language names, spelled as Unity's SystemLanguage names them, to two-letter locale codes,
 * and picks the language to start in. GetDefaultLanguage returns a name, not a code. The build's
 * selection type decides whether that name comes from the device or is fixed, with English as the
 * fallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Language names ("English", as SystemLanguage names them) and the codes of their locale folders.
/// </summary>
public static class LanguageBinding
{
    /// <summary>
    /// Ten languages are listed; under DefaultOSLanguage, a device language absent from this map is
    /// treated as unsupported.
    /// </summary>
    public static readonly IDictionary<string, string> LanguageToCode = new Dictionary<string, string>
    {
        { "English", "en" },
        { "French", "fr" },
        { "German", "de" },
        { "Spanish", "es" },
        { "Italian", "it" },
        { "Dutch", "nl" },
        { "Portuguese", "pt" },
        { "Swedish", "sv" },
        { "Danish", "da" },
        { "Japanese", "ja" }
    };

    /// <summary>
    /// Follows ConfigSwitcher.Locale.DefaultLanguage: the device language when the build supports
    /// it (ConfigFile) or has a locale code for it (DefaultOSLanguage), else English; or the fixed
    /// language named.
    /// </summary>
    public static string GetDefaultLanguage()
    {
        // For example, a device set to German gives "German"; an unrecognised one gives "Unknown",
        // which no check accepts.
        string device = Application.systemLanguage.ToString();
        ConfigSwitcher.Locale.Language language;
        switch (ConfigSwitcher.Locale.DefaultLanguage)
        {
            case ConfigSwitcher.Locale.SelectionType.ConfigFile:
                // The name must both parse into the build's Language enum and be supported. A
                // device in "French" with French supported returns "French"; with French
                // unsupported, it falls through to English.
                if (Enum.TryParse(device, out language) && ConfigSwitcher.Locale.IsLanguageSupported(language))
                {
                    return device;
                }
                break;
            case ConfigSwitcher.Locale.SelectionType.DefaultOSLanguage:
                if (LanguageToCode.ContainsKey(device))
                {
                    return device;
                }
                break;
            // The fixed selections ignore the device language entirely.
            case ConfigSwitcher.Locale.SelectionType.DefaultFrench:
                return "French";
            case ConfigSwitcher.Locale.SelectionType.DefaultItalian:
                return "Italian";
            case ConfigSwitcher.Locale.SelectionType.DefaultGerman:
                return "German";
            case ConfigSwitcher.Locale.SelectionType.DefaultSpanish:
                return "Spanish";
            case ConfigSwitcher.Locale.SelectionType.DefaultDutch:
                return "Dutch";
            case ConfigSwitcher.Locale.SelectionType.DefaultPortuguese:
                return "Portuguese";
            case ConfigSwitcher.Locale.SelectionType.DefautlSwedish:
                return "Swedish";
            case ConfigSwitcher.Locale.SelectionType.DefaultDanish:
                return "Danish";
            case ConfigSwitcher.Locale.SelectionType.DefaultJapanese:
                return "Japanese";
        }
        // This line is reached when the device language fails its check, or for a selection type
        // with no case; the name it returns, "English", matches its key in LanguageToCode.
        return SystemLanguage.English.ToString();
    }
}
