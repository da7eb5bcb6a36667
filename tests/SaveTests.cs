/*
 * Changes one vehicle's unlock state, upgrades, gun type and per-weapon arrays, saves them, then
 * creates a second GameClasses from the menu's prefab and expects the same values back. It also
 * expects Truck3, which was left alone, to stay locked.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void SavedVehicleComesBackInANewGameClasses()
	{
		Session game = new Session();
		Menu menu = game.Find<Menu>();
		GameClasses classes = game.Find<GameClasses>();
		classes.Truck2.unlocked = true;
		classes.Truck2.myUpgrades.weaponUpgradeCount = 3;
		classes.Truck2.myUpgrades.armorUpgradeCount = 2;
		classes.Truck2.gunType = GameClasses.gunTypes.GrenadeLauncher;
		classes.Truck2.myUpgrades.AdjustableWeaponUpgradeCount[2] = 4;
		classes.Truck2.myUpgrades.UnlockedWeapons[2] = true;
		// The new instance gets these values only from what SaveContent wrote.
		classes.SaveContent();

		GameClasses loaded = ((GameObject)Object.Instantiate(menu.gameClassesPrefab)).GetComponent<GameClasses>();

		Assert.True(loaded.Truck2.unlocked);
		Assert.Equal(3, loaded.Truck2.myUpgrades.weaponUpgradeCount);
		Assert.Equal(2, loaded.Truck2.myUpgrades.armorUpgradeCount);
		Assert.Equal(GameClasses.gunTypes.GrenadeLauncher, loaded.Truck2.gunType);
		Assert.Equal(4, loaded.Truck2.myUpgrades.AdjustableWeaponUpgradeCount[2]);
		Assert.True(loaded.Truck2.myUpgrades.UnlockedWeapons[2]);
		Assert.False(loaded.Truck3.unlocked);
	}
}
