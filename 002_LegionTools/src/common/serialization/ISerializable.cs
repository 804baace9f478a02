namespace common.serialization
{
	/// <summary>
	/// An object saved as one part of a building state's save string, whose parts are joined by '@':
	/// what Serialize writes holds no '@'. Each class reads it back with a static Deserialize(string)
	/// that returns this type.
	/// </summary>
	public interface ISerializable
	{
		string Serialize();
	}
}
