using UnityEngine;

/// <summary>
/// One named record in PlayerPrefs: the whole record is one string stored under its key prefix.
/// </summary>
public class WSPlayerPrefs
{
	public WSPlayerPrefs(string keyPrefix)
	{
		KeyPrefix = keyPrefix;
	}
	
	public string KeyPrefix { get; private set; }
	
	public bool HasRecord
	{
		get { return PlayerPrefs.HasKey(KeyPrefix); }
	}
	
	/// <summary>
	/// Null when the key holds no string.
	/// </summary>
	public string Read()
	{
		return PlayerPrefs.GetString(KeyPrefix, null);
	}
	
	public void Write(string record)
	{
		PlayerPrefs.SetString(KeyPrefix, record);
	}
	
	public void Delete()
	{
		PlayerPrefs.DeleteKey(KeyPrefix);
	}
	
	/// <summary>
	/// Moves the stored record to the new key, which is used from then on.
	/// </summary>
	public void Move(string newKeyPrefix)
	{
		if (newKeyPrefix == KeyPrefix)
		{
			return;
		}
		if (HasRecord)
		{
			PlayerPrefs.SetString(newKeyPrefix, Read());
			Delete();
		}
		KeyPrefix = newKeyPrefix;
	}
}
