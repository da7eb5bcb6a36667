/*
 * Tests the Crucible mode: opening it spends a token, three picked vehicles become the three
 * convoy players, and P advances waves until the convoy is destroyed. Other tests cover the
 * randomized wave timing, the upgrade budget of a pick, and moving from the last level of a world
 * to the next. Map() leaves the game on the map screen, which the first three tests start from;
 * the last two start straight in a level through Session.Level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrucibleTests
{
	/// <summary>
	/// Returns a session standing on the map screen, where the Crucible button is.
	/// </summary>
	static Session Map()
	{
		Session game = new Session();
		game.Do("call Menu Menu.CloseDailyReward", "click Play", "wait 0.2", "click Drive", "wait 0.2");
		return game;
	}

	[Fact]
	public void TheCrucibleSpendsATokenFillsTheSlotsFromThreePicksAndRunsWavesUntilTheConvoyFalls()
	{
		Session game = Map();
		Account account = game.Find<Account>();
		GameClasses.Vehicle old = account.selectedVehicle;
		game.Do("click Crucible/Crucible", "wait 0.2");
		// Opening the Crucible is expected to spend one token, leaving 2.
		Assert.Equal(2, account.CrucibleTokens);
		Assert.True(game.Find<Menu>().CrucibleOptions.IsShown);
		GameClasses.Vehicle[] picks = new GameClasses.Vehicle[3];
		for (int i = 0; i < 3; i++)
		{
			CrucibleOption option = game.Get<CrucibleOption>("Option" + (i + 1));
			picks[i] = option.thisVehicle;
			// A pick's vehicle sprite name is its spriteName followed by its armor upgrade count,
			// so an armor count of 2 appends "2".
			Assert.Equal(picks[i].spriteName + picks[i].myUpgrades.armorUpgradeCount, game.Get<dfSprite>("Option" + (i + 1) + "/Car/Vehicle").SpriteName);
			game.Do("click Option" + (i + 1));
			if (i == 0) Assert.Equal(picks[0].gunType.ToString(), game.Get<dfSprite>("Chosen1/Car/WeaponIcon").SpriteName);
		}
		// Picks fill the slots in click order. The third lands in selectedVehicle3, and once the
		// scene starts the picks drive player, player2 and player3 in turn.
		Assert.Same(picks[2], account.selectedVehicle3);
		game.Do("wait 0.2");
		GameManager manager = game.Game;
		Assert.Same(picks[0], manager.player.myVehicle);
		Assert.Same(picks[1], manager.player2.myVehicle);
		Assert.Same(picks[2], manager.player3.myVehicle);
		Assert.False(game.Find<InterfaceManager>().MoneyEarned.IsVisible);
		Assert.Equal(17, account.LevelToPlay);
		// In a Crucible wave every timeline entry spawns a single enemy.
		Assert.All(manager.currentLevel.EnemyTimeLine, s => Assert.Equal(1, s.amount));

		game.Do("key P");
		Assert.Equal(18, account.LevelToPlay);
		// After P, the enemy count is taken from level 18 of world index 3 in LevelData.
		Assert.Equal(game.Find<LevelData>().WorldList[3].levelList[18].EnemyTimeLine.Count, manager.EnemiesLeft);
		Assert.False(manager.gameEnded);

		game.Do("wait 2");
		foreach (Player p in new[] { manager.player, manager.player2, manager.player3 }) p.GetImmediateDamage(10000);
		game.Do("wait 1.6");
		// levelCash counts 100 per timeline entry of world 0, level 0. The earnings must land
		// between 3.4/70 and 3.8/70 of it: with 10 entries (1000), the casts truncate the range to
		// 48 to 54.
		int levelCash = game.Find<LevelData>().WorldList[0].levelList[0].EnemyTimeLine.Count * 100;
		Assert.Equal("level_failed", game.Find<InterfaceManager>().rewardScreen.SpriteName);
		Assert.InRange(manager.MoneyEarned, (long)(3.4f / 70f * levelCash), (long)(3.8f / 70f * levelCash));
		// Losing restores the vehicle selected before the Crucible, and Continue adds the earnings
		// to the account's money.
		Assert.Same(old, account.selectedVehicle);
		long money = account.Money;
		game.Do("click Continue", "wait 0.5");
		Assert.Equal(money + manager.MoneyEarned, account.Money);
	}

	[Fact]
	public void WithoutTokensTheCruciblePromptsTheShopAndTheMapStays()
	{
		Session game = Map();
		game.Find<Account>().CrucibleTokens = 0;
		game.Do("click Crucible/Crucible", "wait 0.2");
		Menu menu = game.Find<Menu>();
		Assert.True(menu.GoToShop.IsShown);
		Assert.True(menu.LevelSelect.IsShown);
		Assert.False(menu.CrucibleOptions.IsShown);
		Assert.Equal(0, game.Find<Account>().CrucibleTokens);
	}

	[Fact]
	public void ThePicksShareTheBudgetAndAnExhaustedBudgetGivesTheLowestRolls()
	{
		Session game = Map();
		game.Do("click Crucible/Crucible", "wait 0.2");
		CrucibleOption option = game.Get<CrucibleOption>("Option1");
		GameClasses classes = game.Find<GameClasses>();
		// Picks are random, so each of the 100 rounds checks budgets of 30, 4 and 1 on the same
		// option.
		for (int i = 0; i < 100; i++)
		{
			option.setCar(30);
			GameClasses.Upgrades u = option.thisVehicle.myUpgrades;
			Assert.InRange(u.weaponUpgradeCount, 1, 5);
			Assert.InRange(u.specialUpgradeCount, 1, 5);
			Assert.InRange(u.armorUpgradeCount, 1, 5);
			// With a budget of 30, each upgrade count stays between 1 and 5, the gun type stays in
			// 0 to 3, and the name matches the vehicle type given by CarID.
			Assert.InRange((int)option.thisVehicle.gunType, 0, 3);
			Assert.Equal(classes.GetVehicle((GameClasses.vehicleTypes)option.thisVehicle.CarID).vehicleName, option.thisVehicle.vehicleName);
			option.setCar(4);
			u = option.thisVehicle.myUpgrades;
			Assert.InRange(u.weaponUpgradeCount, 1, 3);
			// By operator precedence the upper bound is (4 - w < 2) ? 1 : 3 - w. A weapon count of
			// 1 allows special up to 2; a weapon count of 2 or 3 allows only 1.
			Assert.InRange(u.specialUpgradeCount, 1, 4 - u.weaponUpgradeCount < 2 ? 1 : 3 - u.weaponUpgradeCount);
			option.setCar(1);
			// A budget of 1 gives the lowest roll, 1 in each of the three counts, for a sum of 3.
			Assert.Equal(3, option.thisVehicle.myUpgrades.weaponUpgradeCount + option.thisVehicle.myUpgrades.specialUpgradeCount + option.thisVehicle.myUpgrades.armorUpgradeCount);
		}
	}

	[Fact]
	public void ARandomizedWaveSpacesItsEnemiesByDifficultyOverOneHundredFiftySeconds()
	{
		Session game = Session.Level(0, 0);
		LevelData data = game.Find<LevelData>();
		GameManager.LevelOptions two = new GameManager.LevelOptions();
		// Two soldier spawns of 3 each, both at time 9. Randomizing must reset every amount to 1
		// and give new times.
		for (int i = 0; i < 2; i++) two.EnemyTimeLine.Add(new EnemyManager.EnemySpawn { enemyType = EnemyManager.EnemiesEnum.Soldier, amount = 3, time = 9 });
		for (int i = 0; i < 20; i++)
		{
			GameManager.LevelOptions wave = data.RandomizeLevel(two);
			Assert.Equal(2, wave.EnemyTimeLineSize);
			Assert.Equal(0, wave.EnemyTimeLine[0].time);
			// The first enemy comes at 0 and the second between 37.5 and 112.5 s, the middle half
			// of 150 s (150 × 0.25 to 150 × 0.75).
			Assert.InRange(wave.EnemyTimeLine[1].time, 37.5f, 112.5f);
			Assert.All(wave.EnemyTimeLine, s => Assert.Equal(1, s.amount));
		}
		GameManager.LevelOptions mixed = data.WorldList[0].levelList[1];
		GameManager.LevelOptions shuffled = data.RandomizeLevel(mixed);
		// Sorting both lists of enemy types shows that the shuffle keeps the same types,
		// duplicates included.
		Assert.Equal(mixed.EnemyTimeLine.Select(s => s.enemyType).OrderBy(t => t), shuffled.EnemyTimeLine.Select(s => s.enemyType).OrderBy(t => t));
	}

	[Fact]
	public void AfterTheLastLevelOfAWorldTheNextWaveComesFromTheNextWorldWithItsEffectsCleared()
	{
		// CrucibleLevel 99 is expected to give world 3, level 24, which fits 25 levels per world
		// (3 × 25 + 24 = 99). P then moves on to world 4, level 0.
		Session game = Session.Level(0, 99, a => a.CrucibleLevel = 99);
		Account account = game.Find<Account>();
		GameManager manager = game.Game;
		Assert.Equal(3, account.WorldToPlay);
		Assert.Equal(24, account.LevelToPlay);
		// The freeze, EMP, deflector and speed effects are set first, so the move to a new world
		// can be seen to clear them and reset the level start time.
		manager.frozenTimer = 3;
		manager.EMPActive = manager.DeflectorPresent = true;
		manager.currentSpeedModifier = 0.1f;
		game.Do("wait 1", "key P");
		Assert.Equal(4, account.WorldToPlay);
		Assert.Equal(0, account.LevelToPlay);
		Assert.Equal(0, manager.frozenTimer);
		Assert.False(manager.EMPActive || manager.DeflectorPresent);
		Assert.Equal(1, manager.currentSpeedModifier);
		Assert.Equal(Time.timeSinceLevelLoad, manager.LevelStartTime, 2);

		// By the same count, 124 is world 4, level 24. After P the account is expected to stay
		// there with a non-empty timeline and no ArgumentOutOfRangeException in the log.
		game = Session.Level(0, 99, a => a.CrucibleLevel = 124);
		account = game.Find<Account>();
		game.Do("wait 1", "key P");
		Assert.Equal((4, 24), (account.WorldToPlay, account.LevelToPlay));
		Assert.NotEmpty(game.Game.currentLevel.EnemyTimeLine);
		Assert.DoesNotContain("ArgumentOutOfRangeException", game.Log.ToString());
	}
}
