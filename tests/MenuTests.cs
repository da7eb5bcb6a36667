/*
 * Checks the menu scene's saving and loading of the Account through PlayerPrefs, the daily reward,
 * the level-select map and its bounds, data reset, quitting and how saved slots come back. A test
 * saves by issuing quit or calling SaveContent, then starts a new Session with keepSave so the
 * next Account loads what was written. Slot and level checks click through the menu as a player
 * would, then read both Account fields and PlayerPrefs keys.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstStartMakesAndSavesTheAccountThenALaterStartLoadsIt()
	{
		Session game = new Session();
		Account account = game.Find<Account>();
		// An empty save is a first start: the account is built with Car1 selected and 3 tokens,
		// FirstTime and today's spin day are written, and no FormatException is raised while
		// loading.
		Assert.True(account.loaded);
		Assert.Equal("Car1", account.selectedVehicle.vehicleName);
		Assert.Equal(3, account.CrucibleTokens);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));
		Assert.Equal(DateTime.Now.DayOfYear, PlayerPrefs.GetInt("LastDayOfSpin"));
		Assert.Equal("X 3", game.Get<dfLabel>("Keys").Text);
		Assert.Equal("$0", game.Get<dfLabel>("Cash").Text);
		Assert.Equal("car1_1", game.Get<dfSprite>("Car11/Sprite").SpriteName);
		Assert.DoesNotContain("FormatException", game.Log.ToString());
		account.Money = 12345;
		account.currentLevel = 7;
		account.WorldList[1].levelList[3].stars = 2;
		account.WorldList[1].levelList[3].highScore = 900;
		// quit writes the account out; the next session loads the money, level progress, stars and
		// high score back, and Cash shows a thousands separator.
		game.Do("quit");

		game = new Session(keepSave: true);
		account = game.Find<Account>();
		Assert.Equal(12345, account.Money);
		Assert.Equal(7, account.currentLevel);
		Assert.Equal(2, account.WorldList[1].levelList[3].stars);
		Assert.Equal(900, account.WorldList[1].levelList[3].highScore);
		Assert.Equal("$12,345", game.Get<dfLabel>("Cash").Text);
	}

	[Fact]
	public void DailyRewardShowsOnANewDayAndCloses()
	{
		Session game = new Session();
		Assert.True(game.Get<dfSprite>("DailyReward").IsShown);
		game.Do("call Menu Menu.CloseDailyReward", "quit");

		// Setting the last spin to yesterday makes the reward show again and raises the tokens
		// from 1 back to 3.
		PlayerPrefs.SetInt("LastDayOfSpin", DateTime.Now.DayOfYear - 1);
		PlayerPrefs.SetString("CrucibleTokens", "1");
		PlayerPrefs.Save();
		game = new Session(keepSave: true);
		dfSprite reward = game.Find<Menu>().DailyReward;
		Assert.True(reward.IsShown);
		Assert.Equal(3, game.Find<Account>().CrucibleTokens);
		game.Do("call Menu Menu.CloseDailyReward");
		Assert.False(reward.IsShown);
	}

	[Fact]
	public void LevelSelectIsRefusedWithAnEmptySlotElseSavesUnlocksAndPlacesTheMap()
	{
		Session game = new Session();
		Account account = game.Find<Account>();
		Menu menu = game.Find<Menu>();
		game.Do("call Menu Menu.CloseDailyReward", "click Play", "wait 0.2");
		account.vehicle2Unlocked = true;
		// With the second slot unlocked but empty, Drive is refused and the menu stays on
		// FirstGroup.
		game.Do("click Drive", "wait 0.2");
		Assert.False(menu.LevelSelect.IsShown);
		Assert.True(menu.FirstGroup.IsShown);
		// Moving Car11 into slot 2 empties slot 1, so Drive is refused again.
		game.Do("click Car11/Equip", "click SelectedCar2", "click Drive", "wait 0.2");
		Assert.Null(account.selectedVehicle.vehicleName);
		Assert.False(menu.LevelSelect.IsShown);

		game.Do("click Car11/Equip", "click SelectedCar");
		account.vehicle2Unlocked = false;
		account.currentWorld = 1;
		account.currentLevel = 20;
		account.Money = 777;
		// A valid convoy opens the map, saving money and level first.
		game.Do("click Drive", "wait 0.2");
		Assert.True(menu.LevelSelect.IsShown);
		Assert.Equal("777", PlayerPrefs.GetString("Money"));
		Assert.Equal(20, PlayerPrefs.GetInt("Level"));
		// With currentWorld 1 and currentLevel 20, World2/Level21 is the next playable button and
		// Level22 stays locked, while earlier levels and the Crucible are open.
		Assert.True(game.Get<dfButton>("World2/Level21").IsEnabled);
		Assert.False(game.Get<dfButton>("World2/Level22").IsEnabled);
		Assert.True(game.Get<dfButton>("World1/Level25").IsEnabled);
		Assert.True(game.Get<dfButton>("Crucible/Crucible").IsEnabled);
		Vector3 level21 = game.Get("World2/Level21").transform.position;
		// The map is placed so the current button sits 1.52 right of the base x of -1.5; buttons
		// far from the view, such as World1/Level1, are hidden.
		Assert.Equal(-1.5f + 1.52f, level21.x, 3);
		Assert.Equal(-0.5f, menu.LevelSelect.transform.position.y, 3);
		Assert.True(game.Get<dfButton>("World2/Level21").IsShown);
		Assert.False(game.Find<Menu>().LevelSelect.transform.Find("World1/Level1").GetComponent<dfButton>().IsShown);

		// Dragging the pointer 400 pixels left moves the map 4 units and changes which buttons
		// show.
		game.Do("mouse 640 360", "press LevelSelect", "mouse 240 360", "wait 0.1", "release");
		Assert.Equal(level21.x - 4, game.Get("World2/Level21").transform.position.x, 3);
		Assert.True(game.Get<dfButton>("World3/Level5").IsShown);
		Assert.False(menu.LevelSelect.transform.Find("World2/Level11").GetComponent<dfButton>().IsShown);

		float width = menu.LevelSelect.Width;
		game.Do("call CheckLevelButtons CheckLevelButtons.LargerMap");
		// LargerMap widens the map by 250 and SmallerMap undoes it.
		Assert.Equal(width + 250, menu.LevelSelect.Width);
		game.Do("call CheckLevelButtons CheckLevelButtons.SmallerMap");
		Assert.Equal(width, menu.LevelSelect.Width);

		game.Do("click World2/Level21", "wait 0.2");
		Assert.Equal("RoadOfRage", Engine.SceneName);
		// The button World2/Level21 starts world 1, level 20 in zero-based indices.
		Assert.Equal(1, account.WorldToPlay);
		Assert.Equal(20, account.LevelToPlay);
	}

	[Fact]
	public void TheMapIsClampedToItsBounds()
	{
		Session game = new Session();
		game.Do("call Menu Menu.CloseDailyReward", "click Play", "wait 0.2", "click Drive", "wait 0.2");
		Assert.Equal(-1.5f, game.Find<Menu>().LevelSelect.transform.position.x, 3);
		game.Do("set Account(Clone) Account.currentWorld 4", "set Account(Clone) Account.currentLevel 24", "click Back", "wait 0.2", "click Drive", "wait 0.2");
		// The farthest level pushes the map to -62, the clamp at that end.
		Assert.Equal(-62f, game.Find<Menu>().LevelSelect.transform.position.x, 3);
	}

	[Fact]
	public void ResetDataStartsTheAccountOverAndSaves()
	{
		Session game = new Session();
		Account account = game.Find<Account>();
		account.Money = 5000;
		account.currentWorld = 2;
		account.vehicle2Unlocked = true;
		account.Classes.Car2.unlocked = true;
		account.Classes.Car.myUpgrades.weaponUpgradeCount = 4;
		game.Do("call Menu Menu.CloseDailyReward", "click ResetData", "wait 0.2");
		Assert.True(game.Find<Menu>().ResetScreen.IsShown);
		// Reset clears money, world, slot unlocks, vehicle unlocks and upgrades, reselects Car1,
		// saves at once and returns to the title.
		game.Do("click ResetScreen/Reset");
		Assert.Equal(0, account.Money);
		Assert.Equal(0, account.currentWorld);
		Assert.False(account.vehicle2Unlocked);
		Assert.False(account.Classes.Car2.unlocked);
		Assert.Equal(1, account.Classes.Car.myUpgrades.weaponUpgradeCount);
		Assert.Equal("Car1", account.selectedVehicle.vehicleName);
		Assert.Equal("0", PlayerPrefs.GetString("Money"));
		Assert.Equal("False", PlayerPrefs.GetString("Car2Unlocked"));
		Assert.True(game.Find<Menu>().Title.IsShown);
	}

	[Fact]
	public void QuitOnTheMenuSavesAndEnds()
	{
		Session game = new Session();
		game.Find<Account>().Money = 4242;
		game.Do("call Menu Menu.CloseDailyReward", "click Quit", "wait 0.2");
		Assert.True(Engine.QuitRequested);
		// Unloading PlayerPrefs makes the read come from what Quit saved.
		PlayerPrefs.Unload();
		Assert.Equal("4242", PlayerPrefs.GetString("Money"));
	}

	[Fact]
	public void SavedSlotsComeBackAsTheVehiclesTheyHeld()
	{
		Session game = new Session();
		Account account = game.Find<Account>();
		account.selectedVehicle = account.Classes.Truck3;
		account.selectedVehicle3 = account.Classes.Pickup2;
		account.vehicle3Unlocked = true;
		account.SaveContent();
		// A slot is saved as its vehicleTypes number, so Truck3 is written as Truck53.
		Assert.Equal((int)GameClasses.vehicleTypes.Truck53, PlayerPrefs.GetInt("SelectedVehicle"));
		Assert.Equal("0,0", PlayerPrefs.GetString("4,24"));
		game.Do("quit");

		// Loading turns each saved number back into the same Classes instance, not a copy.
		account = new Session(keepSave: true).Find<Account>();
		Assert.Same(account.Classes.Truck3, account.selectedVehicle);
		Assert.Same(account.Classes.Pickup2, account.selectedVehicle3);
		Assert.True(account.vehicle3Unlocked);
	}
}
