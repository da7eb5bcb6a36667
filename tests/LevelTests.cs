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
		game.Do("wait 1");
		GameObject soldier = manager.enemyManager.CurrentEnemies.Single();
		Assert.StartsWith("Soldier(Clone)", soldier.name);
		Assert.Equal(game.Get("EnemyPool").transform, soldier.transform.parent);
		Assert.True(soldier.transform.position.x > 5);
		Assert.Equal(manager.LevelLength, game.Get<dfProgressBar>("Distance").MaxValue);
		Assert.Equal(Time.timeSinceLevelLoad, game.Get<dfProgressBar>("Distance").Value, 3);
		Assert.Equal("$2", game.Get<dfLabel>("MoneyEarned").Text);
	}

	[Fact]
	public void TheConvoyTakesTheUnlockedSlotsAndScalesDamageByUpgradesAndTheBestModifier()
	{
		Session game = Session.Level(0, 0, a => a.Classes.Car2.myUpgrades.weaponUpgradeCount = 3, V.Car12, V.Car11, V.Bus41);
		Account account = game.Find<Account>();
		GameManager manager = game.Game;
		float best = account.Classes.Schoolbus.carModifier;
		Assert.True(manager.player3.gameObject.activeSelf);
		Assert.Equal(2 * 1.5f * best, manager.player.gunDamage, 3);
		Assert.Equal(4 * 1f * best, manager.player2.gunDamage, 3);
		Assert.Equal(account.Classes.Schoolbus.myUpgrades.ArmorRating[0], manager.player3.VehicleHealth.Value);
		Assert.Equal(GameClasses.specialTypes.Shield.ToString(), game.Get<dfSprite>("SpecialButton1/Icon").SpriteName);
	}
}
