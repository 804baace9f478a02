/// <summary>
/// Pairs a text with an integer font size; FontScale divides the size by 100, so 28 gives 0.28.
/// </summary>
public class StringSizePair
{
    public string str;
    public int fontSize;
    
    public StringSizePair(string s, int size)
    {
        str = s;
        fontSize = size;
    }
    
    public float FontScale()
    {
        return fontSize / 100f;
    }
}
