/// <summary>
/// One entry of a config file read by ConfigManager: its name.
/// </summary>
public class Node
{
	public string name;
}
