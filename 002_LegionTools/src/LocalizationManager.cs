using System;
using UnityEngine;

public static class LocalizationManager
{
    private static ILocalization mCurrentLocale;

    private static string myCurrentLanguage = "en";

    /// <summary>
    /// The saved language is replaced by the default when it is empty or language changes are
    /// disabled, and this is saved at once. The level editor always uses English.
    /// </summary>
    public static void Init()
    {
        string text;
        if (!ConfigSwitcher.IsLevelEditor)
        {
            text = SaveGameGlobals.Instance.Language;
            if (!ConfigSwitcher.Locale.CanChangeLanguage || text.Length == 0)
            {
                text = LanguageBinding.GetDefaultLanguage();
                SaveGameGlobals.Instance.Language = text;
                SaveGameGlobals.Instance.Save();
            }
        }
        else
        {
            text = SystemLanguage.English.ToString();
        }
        Language = text;
        // Loading is asynchronous, so GetLocalizedText throws on a null locale until
        // IsLocaleInitialized returns true.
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
        // "@@" is the parser's stored line break and becomes a real newline here.
        stringSizePair.str = stringSizePair.str.Replace("@@", "\n");
        return stringSizePair;
    }

    public static GameObject CreateTextMeshFromLocale(string localeID, string fontName)
    {
        StringSizePair localizedText = GetLocalizedText(localeID);
        GameObject gameObject = CreateEmptyTextMesh(fontName, localizedText.FontScale());
        if (gameObject != null)
        {
            TextMesh component = gameObject.GetComponent<TextMesh>();
            component.text = localizedText.str;
        }
        return gameObject;
    }

    /// <summary>
    /// The prefab "GUI/&lt;fontName&gt;" must have a TextMesh. Scale is fontSize/100, so size 28
    /// gives 0.28. Returns null when the prefab is missing.
    /// </summary>
    public static GameObject CreateEmptyTextMesh(string fontName, float fontScale)
    {
        GameObject gameObject = AssetLoader.Load<GameObject>("GUI/" + fontName);
        if (gameObject != null)
        {
            gameObject = UnityEngine.Object.Instantiate(gameObject) as GameObject;
            TextMesh component = gameObject.GetComponent<TextMesh>();
            component.text = string.Empty;
            gameObject.transform.localScale = Vector3.one * fontScale;
            return gameObject;
        }
        Debug.Log("Font does not exist");
        return null;
    }
}
