/*
 * Static access point for localized text. Init picks the language and starts the asynchronous
 * LocalizationLoader. The loader later calls InitLocalization, which builds the Localization used
 * by every lookup. GetLocalizedText dereferences the current locale, so it needs InitLocalization
 * to have run first; IsLocaleInitialized reports whether it has.
 */
using System;
using UnityEngine;

public static class LocalizationManager
{
    private static ILocalization mCurrentLocale;

    private static string myCurrentLanguage = "en";

    public static void Init()
    {
        string language;
        // Outside the level editor the saved language is used. It is replaced by the default, and
        // saved back, when language changes are not allowed or nothing has been saved yet. The
        // level editor always uses English.
        if (!ConfigSwitcher.IsLevelEditor)
        {
            language = SaveGameGlobals.Instance.Language;
            if (!ConfigSwitcher.Locale.CanChangeLanguage || language.Length == 0)
            {
                language = LanguageBinding.GetDefaultLanguage();
                SaveGameGlobals.Instance.Language = language;
                SaveGameGlobals.Instance.Save();
            }
        }
        else
        {
            language = SystemLanguage.English.ToString();
        }
        Language = language;
        LocalizationLoader.CreateLoader(Language);
    }

    public static string Language
    {
        get
        {
            return myCurrentLanguage;
        }
        set
        {
            myCurrentLanguage = value;
        }
    }

    public static void InitLocalization(string fileContent)
    {
        mCurrentLocale = new Localization(fileContent);
    }

    public static bool IsLocaleInitialized()
    {
        return !(mCurrentLocale == null);
    }

    public static StringSizePair GetLocalizedText(string id)
    {
        StringSizePair stringSizePair = mCurrentLocale.TranslateText(id);
        // The parser stores line breaks as "@@", and they become real newlines here; for example,
        // "A@@B" becomes "A", newline, "B". With Localization the returned object is the one held
        // in its dictionary, so the replaced text is written back into the cache.
        stringSizePair.str = stringSizePair.str.Replace("@@", "\n");
        return stringSizePair;
    }

    public static GameObject CreateTextMeshFromLocale(string localeID, string fontName)
    {
        StringSizePair localizedText = GetLocalizedText(localeID);
        // The text mesh is scaled by fontSize / 100. For example, size 28 gives a local scale of
        // 0.28.
        GameObject textObject = CreateEmptyTextMesh(fontName, localizedText.FontScale());
        if (textObject != null)
        {
            TextMesh textMesh = textObject.GetComponent<TextMesh>();
            textMesh.text = localizedText.str;
        }
        return textObject;
    }

    public static GameObject CreateEmptyTextMesh(string fontName, float fontScale)
    {
        // The font is a prefab under "GUI/". If it is missing, this logs and returns null, and
        // CreateTextMeshFromLocale then returns null as well.
        GameObject textObject = AssetLoader.Load<GameObject>("GUI/" + fontName);
        if (textObject != null)
        {
            textObject = UnityEngine.Object.Instantiate(textObject) as GameObject;
            TextMesh textMesh = textObject.GetComponent<TextMesh>();
            textMesh.text = string.Empty;
            textObject.transform.localScale = Vector3.one * fontScale;
            return textObject;
        }
        Debug.Log("Font does not exist");
        return null;
    }
}
