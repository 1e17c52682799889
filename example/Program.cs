using System;
using System.Globalization;
using UnityEngine;

// The host's part: opens a scene (GamePlay unless one is named), then turns each line of standard
// input into taps, drags, keys, keyboard text, waits, loads or a print of what is on screen.
Host.SceneBuilder = Scenes.Build;
Host.LoadScene(args.Length > 0 ? args[0] : "GamePlay");

string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Trim().Split(' ', 2);
	string rest = words.Length > 1 ? words[1] : "";
	string[] parts = rest.Split(' ');
	GameObject target = Host.Named(parts[0]);
	float number;
	KeyCode key;

	if (words[0] == "tap" && parts.Length == 1 && target != null)
	{
		Host.Tap(target);
	}
	else if (words[0] == "drag" && parts.Length == 2 && target != null && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
	{
		Host.Drag(target, number);
	}
	else if (words[0] == "key" && Enum.TryParse(rest, out key))
	{
		Host.Key(key);
	}
	else if (words[0] == "type" && Host.Type(rest))
	{
	}
	else if (words[0] == "wait" && float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
	{
		Host.Wait(number);
	}
	else if (words[0] == "load" && rest.Length > 0)
	{
		Host.LoadScene(rest);
	}
	else if (words[0] == "ad" && GameObject.Find("FullScreenAd") != null)
	{
		// In the phone build the cross-promotion service asks for its full-screen ad.
		GameObject.Find("FullScreenAd").GetComponent<FullScreenAdController>().ShowAds(true);
		Host.Frame();
	}
	else if (words[0] == "screen")
	{
		foreach (GameObject go in Host.Objects)
		{
			if (go.renderer != null && go.renderer.enabled)
			{
				TextMesh text = go.GetComponent<TextMesh>();
				SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
				Material material = go.renderer.material;
				Console.WriteLine("  " + go.name + " " + go.transform.position + " " + (text != null ? "text \"" + text.text + "\""
					: sprite != null ? "sprite " + (sprite.sprite == null ? "none" : sprite.sprite.name)
					: "texture " + (material.mainTexture == null ? "none" : material.mainTexture.name) + " offset " + material.mainTextureOffset));
			}
		}
	}
	else if (line.Trim().Length > 0)
	{
		Console.WriteLine("Not understood: " + line.Trim() + " (tap NAME, drag NAME DX, key Escape|Menu, type TEXT, wait SECONDS, load SCENE, ad, screen)");
	}
}

Host.Quit();
