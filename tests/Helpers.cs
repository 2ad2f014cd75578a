// Test helper: starts the example's game as a new program would (fresh statics, its own saved
// preferences file) and types commands into it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;
using UnityEngine;
using Xunit;

public sealed class Play
{
	public readonly Game game;
	public readonly StringWriter output = new StringWriter();
	public static string prefs;
	/// <summary>Global's values as a new program has them, put back at each start.</summary>
	static readonly Dictionary<FieldInfo, object> pristine = typeof(Global).GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f, f => Copy(f.GetValue(null)));
	static object Copy(object v) { return v is Array a ? a.Clone() : v; }

	/// <summary>A new start of the program; keepSave keeps the preferences of the last one.</summary>
	public Play(string[] args = null, bool keepSave = false, string lang = "en_US.UTF-8")
	{
		if (!keepSave || prefs == null) prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		PlayerPrefs.path = prefs;
		Environment.SetEnvironmentVariable("LANG", lang);
		foreach (KeyValuePair<FieldInfo, object> f in pristine) f.Key.SetValue(null, Copy(f.Value));
		SocialManager.Instance = new SocialManager();
		foreach (Type t in new[] { typeof(SA_Singleton<GooglePlayConnection>), typeof(SA_Singleton<GooglePlayManager>), typeof(SA_Singleton<AndroidAdMobController>) })
			t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		WWW.permitted.Clear();
		game = new Game(args ?? new[] { "--seed", "1" }, output);
		game.Frames(1);
	}

	public Play Do(params string[] commands)
	{
		foreach (string c in commands) game.Command(c);
		Assert.DoesNotContain("Exception", output.ToString());
		return this;
	}
	public string Show() { int at = output.GetStringBuilder().Length; game.Show(); return output.ToString().Substring(at); }

	public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
	public static GameObject Any(string name) { return Engine.Objects.First(o => o.name == name); }
	public static string Text(string name) { return Find(name).GetComponent<TextMesh>().text; }
	public static T Get<T>() { return Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null); }

	/// <summary>Writes a saved game as the game's own save would hold it.</summary>
	public static void Save(params string[] lines) { prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"); File.WriteAllLines(prefs, lines); }
	/// <summary>From the main menu, a new game, to the store with the first level.</summary>
	public Play ToStore() { return Do("click buttonStart", "wait 2", "click level1", "click level1", "wait 2"); }
}
