/// <summary>
/// A character of the level; BigBrother names the suspects among them.
/// </summary>
public class Character
{
}
