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
		if (!keepSave)
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			com.shephertz.app42.paas.sdk.csharp.Server.Clear();
			fb_leaderboard.fblogin = false;
			fb_leaderboard.submitscore = 0;
			fb_leaderboard.fList.Clear();
			fb_leaderboard.FBprofile.Clear();
		}
		FB.Clear();
		Unibiller.Clear();
		UnityEngine.Random.seed = 7;
		Engine.Output = line => Log.AppendLine(line);
		Commands.Start(scene);
	}

	/// <summary>A first start, then the level played with the given convoy (back, middle, front), the
	/// pointer level with the turrets and aimed right.</summary>
	public static Session Level(int world, int level, params GameClasses.vehicleTypes[] convoy) { return Level(world, level, null, convoy); }

	public static Session Level(int world, int level, Action<Account> setup, params GameClasses.vehicleTypes[] convoy)
	{
		Session game = new Session();
		Account account = game.Find<Account>();
		if (setup != null) setup(account);
		account.WorldToPlay = world;
		account.LevelToPlay = level;
		if (convoy.Length > 0) account.selectedVehicle = account.Classes.GetVehicle(convoy[0]);
		if (convoy.Length > 1) { account.vehicle2Unlocked = true; account.selectedVehicle2 = account.Classes.GetVehicle(convoy[1]); }
		if (convoy.Length > 2) { account.vehicle3Unlocked = true; account.selectedVehicle3 = account.Classes.GetVehicle(convoy[2]); }
		game.Do("call Menu Menu.StartGame", "wait 0.1", "mouse 1280 240");
		return game;
	}

	public GameManager Game { get { return Find<GameManager>(); } }

	/// <summary>An enemy of that kind put at a place, standing still and not shooting.</summary>
	public Enemy Put(EnemyManager.EnemyUnit unit, float x, float y)
	{
		Enemy enemy = Find<PrefabPoolManager>().spawnEnemy(unit, new Vector3(x, y, 0)).GetComponent<Enemy>();
		enemy.thisUnit.speed = 0;
		enemy.thisUnit.damage = 0;
		enemy.transform.position = new Vector3(x, y, 0);
		return enemy;
	}

	/// <summary>No more spawns from the level's timeline.</summary>
	public void EmptyTimeline() { Game.currentLevel.EnemyTimeLine.Clear(); }

	public void Do(params string[] commands) { foreach (string c in commands) Commands.Execute(c); }

	public T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }

	public GameObject Get(string path) { return Commands.Find(path); }

	public T Get<T>(string path) where T : Component { return Commands.Find(path).GetComponent<T>(); }
}
