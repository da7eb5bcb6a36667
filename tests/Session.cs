// Test helper: a fresh game through the host (its scenes and typed commands), with its own
// PlayerPrefs file, a fixed culture and the log kept for the test to read.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session
{
	public readonly StringBuilder Log = new StringBuilder();
	public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");

	/// <summary>Starts the scene; a new save unless keepSave (then the same file, read again as on a new start).</summary>
	public Session(string scene = "Menu", bool keepSave = false)
	{
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
		PlayerPrefs.Unload();
		if (!keepSave) { PlayerPrefs.DeleteAll(); PlayerPrefs.Save(); }
		Unibiller.Clear();
		Engine.Output = line => Log.AppendLine(line);
		Commands.Start(scene);
	}

	public void Do(params string[] commands) { foreach (string c in commands) Commands.Execute(c); }

	public T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }

	public GameObject Get(string path) { return Commands.Find(path); }

	public T Get<T>(string path) where T : Component { return Commands.Find(path).GetComponent<T>(); }
}
