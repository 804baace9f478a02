/// <summary>
/// A config entry whose value is true or false.
/// </summary>
public class BoolNode : ValueNode
{
	public bool boolValue;
}
