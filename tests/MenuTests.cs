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
		Assert.True(account.loaded);
		Assert.Equal("Car1", account.selectedVehicle.vehicleName);
		Assert.Equal(3, account.CrucibleTokens);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));
		Assert.Equal(DateTime.Now.DayOfYear, PlayerPrefs.GetInt("LastDayOfSpin"));
		Assert.Equal("X 3", game.Get<dfLabel>("Keys").Text);
		Assert.Equal("$0", game.Get<dfLabel>("Cash").Text);
		Assert.Equal("car1_1", game.Get<dfSprite>("Car11/Sprite").SpriteName);
		account.Money = 12345;
		account.currentLevel = 7;
		account.WorldList[1].levelList[3].stars = 2;
		account.WorldList[1].levelList[3].highScore = 900;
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
}
