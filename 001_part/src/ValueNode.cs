/// <summary>
/// A config entry with a text value: NAME = value.
/// </summary>
public class ValueNode : Node
{
	public string value;
}
