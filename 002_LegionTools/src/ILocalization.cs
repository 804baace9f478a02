/// <summary>
/// A source of translated texts, looked up by id.
/// </summary>
public interface ILocalization
{
    StringSizePair TranslateText(string id);
}
