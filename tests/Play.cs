using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and one clock, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens the example's scenes on fresh saved settings and drives them as the example does.
/// </summary>
static class Play
{
	public static StringWriter Log;

	// prefs runs on the fresh settings before the scene loads.
	public static void Open(string scene, Action prefs = null)
	{
		string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Host.Reset(dataPath);
		prefs?.Invoke();
		Log = new StringWriter();
		Console.SetOut(Log);
		Host.SceneBuilder = Scenes.Build;
		Host.LoadScene(scene);
	}

	// GamePlay with the replay flag set, so play starts without the team screen.
	public static void StartPlay(Action prefs = null)
	{
		Open("GamePlay", () => { PreviewLabs.PlayerPrefs.SetInt("replay", 1); prefs?.Invoke(); });
		Host.Wait(0.5f);
	}

	// Puts a hurdle on the ball at that score; the next physics step reports the hit.
	public static void HitHurdle(int score = 0)
	{
		GameController controller = Get<GameController>("GameController");
		Field(controller, "m_score").SetValue(controller, score);
		Named("LeftHurdle3").transform.position = Named("Ball").transform.position;
		Host.Frame();
	}

	public static GameObject Named(string name) { return Host.Named(name); }

	public static T Get<T>(string name) where T : Component { return Host.Named(name).GetComponent<T>(); }

	public static string Text(string name) { return Get<TextMesh>(name).text; }

	public static void Tap(string name) { Host.Tap(Host.Named(name)); }

	public static FieldInfo Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}
}
