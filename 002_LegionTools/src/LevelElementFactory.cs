using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the level's elements from the level's data, the text asset "Levels/<level>" (see its
/// header for the format).
/// </summary>
public static class LevelElementFactory
{
	/// <summary>
	/// One piece of decor: a sprite's first frame at a place of the level, baked into the background.
	/// </summary>
	public class DecorElement
	{
		public SpriteInfo spriteInfo;
		/// <summary>
		/// Top-left corner in pixels from the level's top-left corner, y down.
		/// </summary>
		public int x;
		public int y;
		/// <summary>
		/// Draw order: a higher layer is drawn over a lower one.
		/// </summary>
		public int layer;
	}

	public static List<DecorElement> DecorElements = new List<DecorElement>();

	/// <summary>
	/// Loads the level's decor, then tells the level's BackgroundBaker, with the names of the sheets
	/// the decor is drawn from.
	/// </summary>
	public static void LoadDecor(int level)
	{
		DecorElements = new List<DecorElement>();
		List<string> sheets = new List<string>();
		foreach (string[] words in ReadSection(level, "Decor"))
		{
			DecorElement element = new DecorElement();
			element.spriteInfo = SpriteSet.GetSpriteInfo(words[0]);
			element.x = int.Parse(words[1]);
			element.y = int.Parse(words[2]);
			element.layer = int.Parse(words[3]);
			DecorElements.Add(element);
			if (!sheets.Contains(element.spriteInfo.ManagerInfo.materialName))
			{
				sheets.Add(element.spriteInfo.ManagerInfo.materialName);
			}
		}
		BackgroundBaker baker = UnityEngine.Object.FindObjectOfType(typeof(BackgroundBaker)) as BackgroundBaker;
		if (baker != null)
		{
			baker.SendMessage("OnDecorsLoaded", sheets);
		}
	}

	/// <summary>
	/// The lines of one section of the level's data, each split into its words, without blank lines
	/// and comments.
	/// </summary>
	public static IList<string[]> ReadSection(int level, string section)
	{
		List<string[]> lines = new List<string[]>();
		bool inSection = false;
		foreach (string raw in AssetLoader.Load<TextAsset>("Levels/" + level).text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			if (line.StartsWith("["))
			{
				inSection = line == "[" + section + "]";
			}
			else if (inSection)
			{
				lines.Add(line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
			}
		}
		return lines;
	}
}
