using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the game's config text assets: one "NAME = value" entry a line. Blank lines and lines
/// starting with # or // are skipped. A value of true or false gives a BoolNode, any other a ValueNode.
/// </summary>
public static class ConfigManager
{
	public static List<Node> getConfig(TextAsset configFile)
	{
		List<Node> nodes = new List<Node>();
		if (configFile == null)
		{
			return nodes;
		}
		foreach (string rawLine in configFile.text.Split('\n'))
		{
			string line = rawLine.Trim();
			int equals = line.IndexOf('=');
			if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("//") || equals <= 0)
			{
				continue;
			}
			string name = line.Substring(0, equals).Trim();
			string value = line.Substring(equals + 1).Trim();
			bool boolValue;
			if (bool.TryParse(value, out boolValue))
			{
				nodes.Add(new BoolNode { name = name, value = value, boolValue = boolValue });
			}
			else
			{
				nodes.Add(new ValueNode { name = name, value = value });
			}
		}
		return nodes;
	}
}
