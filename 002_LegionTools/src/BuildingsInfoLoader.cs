/*
 * Builds a cache of one BuildingInfo per building type from a whitespace-separated text table. The
 * table is read on the first GetBuildingInfo call. Each row names the type, then gives Field=value
 * pairs that reflection sets on BuildingInfo or on the subclass named by Class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The kinds of building, read once from the building data, the text asset "Configs/BuildingsInfo"
/// (its header gives the format).
/// </summary>
public static class BuildingsInfoLoader
{
	private static Dictionary<BuildingTypeID, BuildingInfo> mInfos;

	public static BuildingInfo GetBuildingInfo(BuildingTypeID type)
	{
		if (mInfos == null)
		{
			Load();
		}
		// A type with no row in the table throws KeyNotFoundException.
		return mInfos[type];
	}

	private static void Load()
	{
		mInfos = new Dictionary<BuildingTypeID, BuildingInfo>();
		foreach (string line in AssetLoader.Load<TextAsset>("Configs/BuildingsInfo").text.Split('\n'))
		{
			// Splitting on '\r' as well keeps Windows line ends out of the last value.
			string[] words = line.Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			Dictionary<string, string> values = new Dictionary<string, string>();
			for (int i = 1; i < words.Length; i++)
			{
				string[] pair = words[i].Split('=');
				// Example: "GoldCost=50" maps GoldCost to "50"; a repeated key keeps the later
				// value.
				values[pair[0]] = pair[1];
			}
			string className;
			Type type = values.TryGetValue("Class", out className) ? Type.GetType(className) : typeof(BuildingInfo);
			BuildingInfo info = (BuildingInfo)Activator.CreateInstance(type);
			info.buildingTypeID = (BuildingTypeID)Enum.Parse(typeof(BuildingTypeID), words[0]);
			foreach (KeyValuePair<string, string> pair in values)
			{
				// Keys that match no public field, Class among them, are skipped.
				FieldInfo field = type.GetField(pair.Key);
				if (field != null)
				{
					// The invariant culture makes "1.5" parse the same on every device locale;
					// enum fields are parsed by name.
					field.SetValue(info, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, pair.Value)
						: Convert.ChangeType(pair.Value, field.FieldType, CultureInfo.InvariantCulture));
				}
			}
			mInfos[info.buildingTypeID] = info;
		}
	}
}
