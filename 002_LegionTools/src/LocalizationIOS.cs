/// <summary>
/// An ILocalization that resolves the language name to a code once, then asks WSLocaleBindings for
/// each string and its font size.
/// </summary>
public class LocalizationIOS : ILocalization
{
    private string langCode;
    
    public LocalizationIOS(string language)
    {
        this.langCode = LanguageBinding.LanguageToCode[language];
    }
    
    public StringSizePair TranslateText(string id)
    {
        int fontSize;
        string localizedText = WSLocaleBindings.GetLocalizedString(id, out fontSize, this.langCode);
        return new StringSizePair(localizedText, fontSize);
    }
}
