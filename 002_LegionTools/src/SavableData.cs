using System;
using System.Collections.Generic;
using System.Reflection;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Base of the save records: the public fields of the subclass (int, bool, string, and arrays of
/// them) are kept as one JSON object in a WSPlayerPrefs record.
/// </summary>
public abstract class SavableData
{
	protected SavableData(WSPlayerPrefs preferences)
	{
		Preferences = preferences;
	}
	
	public WSPlayerPrefs Preferences { get; private set; }
	
	/// <summary>
	/// True when the stored record could not be read back; the blank values stand until the next
	/// Save.
	/// </summary>
	public bool IsCorrupted { get; private set; }
	
	/// <summary>
	/// Sets the blank values, used when there is no record or it cannot be read.
	/// </summary>
	protected abstract void InitValues();
	
	public void Load()
	{
		IsCorrupted = false;
		if (!Preferences.HasRecord)
		{
			InitValues();
			return;
		}
		// Every value is read before any is set, so a bad record leaves no half-loaded fields.
		Dictionary<FieldInfo, object> values = ReadRecord(Json.Deserialize(Preferences.Read()) as Dictionary<string, object>);
		if (values == null)
		{
			IsCorrupted = true;
			Debug.LogWarning("Save record " + Preferences.KeyPrefix + " cannot be read, blank values are used.");
			InitValues();
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> entry in values)
		{
			Array current = entry.Key.GetValue(this) as Array;
			Array stored = entry.Value as Array;
			if (current != null && stored != null)
			{
				// Arrays keep their length: extra stored entries are dropped, missing ones keep
				// their value.
				Array.Copy(stored, current, Math.Min(stored.Length, current.Length));
			}
			else
			{
				entry.Key.SetValue(this, entry.Value);
			}
		}
	}
	
	public virtual void Save()
	{
		Dictionary<string, object> record = new Dictionary<string, object>();
		foreach (FieldInfo field in SavedFields())
		{
			record[field.Name] = field.GetValue(this);
		}
		Preferences.Write(Json.Serialize(record));
		PlayerPrefs.Save();
		IsCorrupted = false;
	}
	
	private IEnumerable<FieldInfo> SavedFields()
	{
		foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			if (type == typeof(int) || type == typeof(bool) || type == typeof(string))
			{
				yield return field;
			}
		}
	}
	
	/// <summary>
	/// The stored value of each field the record holds, or null when the record is not an object
	/// or a value does not fit its field.
	/// </summary>
	private Dictionary<FieldInfo, object> ReadRecord(Dictionary<string, object> record)
	{
		if (record == null)
		{
			return null;
		}
		Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
		foreach (FieldInfo field in SavedFields())
		{
			object stored;
			if (!record.TryGetValue(field.Name, out stored))
			{
				continue;
			}
			object value;
			if (field.FieldType.IsArray)
			{
				List<object> list = stored as List<object>;
				if (list == null)
				{
					return null;
				}
				Array array = Array.CreateInstance(field.FieldType.GetElementType(), list.Count);
				for (int i = 0; i < list.Count; i++)
				{
					if (!TryConvert(list[i], field.FieldType.GetElementType(), out value))
					{
						return null;
					}
					array.SetValue(value, i);
				}
				value = array;
			}
			else if (!TryConvert(stored, field.FieldType, out value))
			{
				return null;
			}
			values[field] = value;
		}
		return values;
	}
	
	private static bool TryConvert(object stored, Type type, out object value)
	{
		value = stored;
		if (type == typeof(int))
		{
			if (stored is long && (long)stored >= int.MinValue && (long)stored <= int.MaxValue)
			{
				value = (int)(long)stored;
				return true;
			}
			return false;
		}
		if (type == typeof(bool))
		{
			return stored is bool;
		}
		return stored == null || stored is string;
	}
}
