using UnityEngine;

/// <summary>
/// Text helpers for text meshes.
/// </summary>
public static class StringUtils
{
	/// <summary>
	/// Breaks the text into lines between words so that each line is at most maxWidth wide, as the
	/// mesh's renderer measures it; a word wider than that gets a line of its own.
	/// </summary>
	public static void WrapText(TextMesh textMesh, float maxWidth)
	{
		string[] paragraphs = textMesh.text.Split('\n');
		for (int i = 0; i < paragraphs.Length; i++)
		{
			string lines = string.Empty;
			string line = string.Empty;
			foreach (string word in paragraphs[i].Split(' '))
			{
				textMesh.text = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && textMesh.renderer.bounds.size.x > maxWidth)
				{
					lines += line + "\n";
					line = word;
				}
				else
				{
					line = textMesh.text;
				}
			}
			paragraphs[i] = lines + line;
		}
		textMesh.text = string.Join("\n", paragraphs);
	}
}
