using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Reads an Android SharedPreferences file, which the native side writes beside the app's files
/// folder: shared_prefs/&lt;fileName&gt;.xml.
/// </summary>
public class SharedPreferences
{
	private readonly XElement mValues;
	
	public SharedPreferences(string fileName)
	{
		string path = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "shared_prefs", fileName + ".xml");
		if (File.Exists(path))
		{
			mValues = XDocument.Load(path).Root;
		}
	}
	
	/// <summary>
	/// default(T) when the file or the key is absent.
	/// </summary>
	public T Get<T>(string key)
	{
		if (mValues != null)
		{
			foreach (XElement entry in mValues.Elements())
			{
				if ((string)entry.Attribute("name") == key)
				{
					// Numbers and booleans are in the value attribute, strings are the text.
					string text = (string)entry.Attribute("value") ?? entry.Value;
					return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
				}
			}
		}
		return default(T);
	}
}
