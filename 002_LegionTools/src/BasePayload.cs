/// <summary>
/// What a building gives when the state it was set for ends: set before the state exits, applied
/// once by the state, then cleared.
/// </summary>
public abstract class BasePayload
{
	public abstract void Apply();
}
