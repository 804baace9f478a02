/// <summary>
/// Looks strings up through the native locale bindings rather than parsed files.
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
        int newFontSize;
        string newStr = WSLocaleBindings.GetLocalizedString(id, out newFontSize, this.langCode);
        return new StringSizePair(newStr, newFontSize);
    }
}
