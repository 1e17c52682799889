using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Reads atlas descriptions shipped beside the game: plain text whose first line is the atlas size
/// "width height" and each further line one frame "name x y width height", in pixels with y from
/// the top. Each file is read once.
/// </summary>
public class BackWork : MonoBehaviour 
{
	private Dictionary<string, Vector2> m_atlasSizes = new Dictionary<string, Vector2>();
	private Dictionary<string, Dictionary<string, Rect>> m_atlasRects = new Dictionary<string, Dictionary<string, Rect>>();

	public Vector2 GetMetaDataFor(string atlasFilePath)
	{
		Load(atlasFilePath);
		return m_atlasSizes[atlasFilePath];
	}

	public Rect GetRectFor(string imageFileName, string atlasFilePath)
	{
		Load(atlasFilePath);
		return m_atlasRects[atlasFilePath][imageFileName];
	}

	void Load(string atlasFilePath)
	{
		if (m_atlasSizes.ContainsKey(atlasFilePath))
		{
			return;
		}

		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, atlasFilePath));
		string[] size = Words(lines[0]);
		Dictionary<string, Rect> rects = new Dictionary<string, Rect>();

		for (int i = 1; i < lines.Length; i++)
		{
			string[] frame = Words(lines[i]);
			if (frame.Length == 5)
			{
				rects[frame[0]] = new Rect(Number(frame[1]), Number(frame[2]), Number(frame[3]), Number(frame[4]));
			}
		}

		m_atlasSizes[atlasFilePath] = new Vector2(Number(size[0]), Number(size[1]));
		m_atlasRects[atlasFilePath] = rects;
	}

	string[] Words(string line)
	{
		return line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
	}

	float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
