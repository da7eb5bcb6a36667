/*
 * Plays levels of the RoadOfRage scene and checks spawning, the HUD, convoy setup, winning,
 * losing, the P key and pausing. Most tests enter through Session.Level with a world and level
 * index, optional account setup and the vehicles for the convoy slots; two tests reach the level
 * through menu clicks instead. Time passes only through wait commands, so each check follows a
 * wait long enough for the spawn, animation or scene load it depends on.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using V = GameClasses.vehicleTypes;

public class LevelTests
{
	[Fact]
	public void ALevelSpawnsItsTimelineFromThePoolAndTheHudFollows()
	{
		Session game = new Session();
		// Only the first slot is filled by default, so player2 and player3 stay inactive.
		game.Do("call Menu Menu.CloseDailyReward", "click Play", "wait 0.2", "click Drive", "wait 0.2", "click World1/Level1", "wait 0.2");
		GameManager manager = game.Game;
		Assert.Equal("RoadOfRage", Engine.SceneName);
		Assert.True(manager.player.gameObject.activeSelf);
		Assert.False(manager.player2.gameObject.activeSelf);
		Assert.False(manager.player3.gameObject.activeSelf);
		Assert.Equal(100, game.Get<dfProgressBar>("VehicleHealth1").MaxValue);
		Assert.NotNull(GameObject.Find("DesertBackground(Clone)"));
		Assert.Equal("Enemies Left: 3", game.Get<dfLabel>("EnemiesLeft").Text);
		Assert.Empty(manager.enemyManager.CurrentEnemies);
		// After one second the first timeline enemy, a soldier, has come out of EnemyPool to the
		// right of x 5, and the distance bar tracks time since load.
		game.Do("wait 1");
		GameObject soldier = manager.enemyManager.CurrentEnemies.Single();
		Assert.StartsWith("Soldier(Clone)", soldier.name);
		Assert.Equal(game.Get("EnemyPool").transform, soldier.transform.parent);
		Assert.True(soldier.transform.position.x > 5);
		Assert.Equal(manager.LevelLength, game.Get<dfProgressBar>("Distance").MaxValue);
		Assert.Equal(Time.timeSinceLevelLoad, game.Get<dfProgressBar>("Distance").Value, 3);
		Assert.Equal("$2", game.Get<dfLabel>("MoneyEarned").Text);

		game = new Session();
		Engine.LoadScene("RoadOfRage");
		// The level data is edited before the first wait, so Enemies Left is counted from the
		// edited timeline: three spawns of 2 give 6.
		foreach (EnemyManager.EnemySpawn spawn in game.Find<LevelData>().WorldList[0].levelList[0].EnemyTimeLine) spawn.amount = 2;
		game.Do("wait 0.1");
		Assert.Equal("Enemies Left: 6", game.Get<dfLabel>("EnemiesLeft").Text);
	}

	[Fact]
	public void EnemiesSpawnAtTheirKindsMarkers()
	{
		Session game = Session.Level(0, 0);
		game.EmptyTimeline();
		EnemyManager enemies = game.Find<EnemyManager>();
		// Spawns one enemy directly and returns where the newest enemy stands.
		Vector3 Spawned(EnemyManager.EnemyUnit unit)
		{
			enemies.SpawnEnemy(unit);
			return enemies.CurrentEnemies.Last().transform.position;
		}
		Vector3 ground = Spawned(enemies.Soldier), right = Spawned(enemies.Jetpack), left = Spawned(enemies.Jetpack2), boss = Spawned(enemies.BossTank);
		// Ground units appear at x 8, y -1.5; the two jetpack kinds enter from opposite sides at
		// random heights within these ranges; the boss tank stands further out and higher.
		Assert.Equal((8f, -1.5f), (ground.x, ground.y));
		Assert.Equal(8, right.x);
		Assert.InRange(right.y, 1, 3);
		Assert.Equal(-8, left.x);
		Assert.InRange(left.y, 1.4f, 3.4f);
		Assert.Equal((9f, -1.3f), (boss.x, boss.y));
		Assert.False(enemies.Soldier.clone);
		// Adding to the running level's timeline is enough for the enemy to spawn within the next
		// 0.05 seconds.
		game.Game.currentLevel.EnemyTimeLine.Add(new EnemyManager.EnemySpawn { enemyType = EnemyManager.EnemiesEnum.TransportHelicopter, amount = 1 });
		game.Do("wait 0.05");
		Assert.StartsWith("TransportHelicopter", enemies.CurrentEnemies.Last().name);
	}

	[Fact]
	public void TheConvoyTakesTheUnlockedSlotsAndScalesDamageByUpgradesAndTheBestModifier()
	{
		// Car2 gets weapon upgrade 3 before the level starts, and the slots take Car12, Car11 and
		// Bus41, so all three players are active.
		Session game = Session.Level(0, 0, a => a.Classes.Car2.myUpgrades.weaponUpgradeCount = 3, V.Car12, V.Car11, V.Bus41);
		Account account = game.Find<Account>();
		GameManager manager = game.Game;
		float best = account.Classes.Schoolbus.carModifier;
		Assert.True(manager.player3.gameObject.activeSelf);
		// Each gun's damage is checked as a per-vehicle product, 2 * 1.5 and 4 * 1, scaled by the
		// school bus's carModifier.
		Assert.Equal(2 * 1.5f * best, manager.player.gunDamage, 3);
		Assert.Equal(4 * 1f * best, manager.player2.gunDamage, 3);
		Assert.Equal(account.Classes.Schoolbus.myUpgrades.ArmorRating[0], manager.player3.VehicleHealth.Value);
		Assert.Equal(GameClasses.specialTypes.Shield.ToString(), game.Get<dfSprite>("SpecialButton1/Icon").SpriteName);
	}

	[Fact]
	public void WinningShowsTheRewardAdvancesProgressAndContinueCreditsTheMenuAndShowsTheGarage()
	{
		Session game = new Session();
		// The level runs for 13 seconds of game time after the pointer is placed, long enough to
		// end in a win.
		game.Do("call Menu Menu.CloseDailyReward", "click Play", "wait 0.2", "click Drive", "wait 0.2", "click World1/Level1", "wait 0.2", "mouse 1280 240", "wait 13");
		InterfaceManager hud = game.Find<InterfaceManager>();
		Account account = game.Find<Account>();
		Assert.Equal("level_completed", hud.rewardScreen.SpriteName);
		Assert.True(hud.LevelComplete.IsShown);
		// The win pays 300 and moves currentLevel to 1, saved at once; the HUD Money label reads
		// $300 only after a further 0.5 seconds.
		Assert.Equal(300, game.Game.MoneyEarned);
		Assert.Equal(1, account.currentLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
		game.Do("wait 0.5");
		Assert.Equal("$300", hud.Money.Text);
		game.Do("click Continue", "wait 0.5");
		Assert.Equal("Menu", Engine.SceneName);
		// Continue credits the 300 plus a bonus the range puts at 10 to 15 times 2.5, so the
		// balance is 325 to 337.5.
		long earned = account.Money;
		Assert.InRange(earned, 300 + 10 * 2.5f, 300 + 15 * 2.5f);
		Assert.True(game.Find<Menu>().FirstGroup.IsShown);
		Assert.False(game.Find<Menu>().LoadingScreen.gameObject.activeSelf);
		Assert.Equal("$" + earned, game.Get<dfLabel>("Cash").Text);
		Assert.Equal(earned.ToString(), PlayerPrefs.GetString("Money"));
	}

	[Fact]
	public void LosingEveryVehicleFailsTheLevelWithoutProgress()
	{
		Session game = Session.Level(0, 0, V.Car11, V.Car12);
		// Damage to the first player does not end the level while the second still lives;
		// GetImmediateDamage on the second ends it within the 1.6 second wait.
		game.Game.player.GetDamage(1000);
		game.Do("wait 0.1");
		Assert.False(game.Game.gameEnded);
		game.Game.player2.GetImmediateDamage(1000);
		game.Do("wait 1.6");
		Assert.True(game.Game.gameEnded);
		Assert.Equal("level_failed", game.Find<InterfaceManager>().rewardScreen.SpriteName);
		Assert.False(game.Find<InterfaceManager>().LevelComplete.IsShown);
		// A failure leaves currentLevel at 0 and reports LevelFailed to analytics.
		Assert.Equal(0, game.Find<Account>().currentLevel);
		Assert.Contains("Analytics: LevelFailed", game.Log.ToString());
	}

	[Fact]
	public void KeyPWinsAtOnceWithTheWholeLevelsMoneyAndASpecialRewardUnlocksTheSlot()
	{
		Session game = Session.Level(0, 4, a => a.currentLevel = 4);
		game.Do("key T", "key P");
		GameManager manager = game.Game;
		// The log holds the time since load, checked by its first three characters; P wins at once
		// and pays 150 + 100 + LevelLength.
		Assert.Contains(Time.timeSinceLevelLoad.ToString().Substring(0, 3), game.Log.ToString());
		Assert.Equal(150 + 100 + manager.LevelLength, manager.MoneyEarned);
		Account account = game.Find<Account>();
		// Finishing this level unlocks the second slot, shows VehicleReward and advances
		// currentLevel to 5.
		Assert.True(account.vehicle2Unlocked);
		Assert.Equal(5, account.currentLevel);
		Assert.True(game.Find<InterfaceManager>().VehicleReward.gameObject.activeSelf);

		game = Session.Level(0, 3);
		// A P win on another level pays 412, and the HUD shows it after 1.5 seconds.
		game.Do("key P", "wait 1.5");
		Assert.Equal(412, game.Game.MoneyEarned);
		Assert.Equal("$412", game.Find<InterfaceManager>().Money.Text);
	}

	[Fact]
	public void PauseStopsTimeAndQuitEndsTheLevelNow()
	{
		Session game = Session.Level(0, 0);
		game.Do("wait 1.5", "call GameManager GameManager.TogglePauseScreen");
		Assert.True(game.Game.PauseScreen.IsShown);
		Vector3 soldier = game.Game.enemyManager.CurrentEnemies[0].transform.position;
		float time = Time.timeSinceLevelLoad;
		// While paused, time since load and the soldier's position stay put through a 2 second
		// wait; unpausing restores timeScale 1.
		game.Do("wait 2");
		Assert.Equal(time, Time.timeSinceLevelLoad);
		Assert.Equal(soldier, game.Game.enemyManager.CurrentEnemies[0].transform.position);
		game.Do("call GameManager GameManager.TogglePauseScreen", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.False(game.Game.PauseScreen.IsShown);
		Assert.True(Time.timeSinceLevelLoad > time);
		// Quit from the HUD ends the level at once, scored as a failure.
		game.Do("click \"UI Root/Quit\"", "wait 0.2");
		Assert.True(game.Game.gameEnded);
		Assert.Equal("level_failed", game.Find<InterfaceManager>().rewardScreen.SpriteName);
	}
}
