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
		float[] size = Numbers(lines[0], 0);
		Dictionary<string, Rect> rects = new Dictionary<string, Rect>();

		for (int i = 1; i < lines.Length; i++)
		{
			if (lines[i].Trim().Length > 0)
			{
				float[] rect = Numbers(lines[i], 1);
				rects[lines[i].Split(' ')[0]] = new Rect(rect[0], rect[1], rect[2], rect[3]);
			}
		}

		m_atlasSizes[atlasFilePath] = new Vector2(size[0], size[1]);
		m_atlasRects[atlasFilePath] = rects;
	}

	float[] Numbers(string line, int skip)
	{
		return Array.ConvertAll(line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[skip..], s => float.Parse(s, CultureInfo.InvariantCulture));
	}
}
