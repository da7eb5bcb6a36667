/*
 * Drives the garage screen through Session commands and checks each result two ways: in the UI
 * widgets, read by path, and in the Account fields they change. It covers card contents, price
 * text and colour, equipping slots, buying vehicles, upgrades and the truck's weapon and special
 * dropdowns. Most tests start from Garage, which sets the balance first, so every price is judged
 * against a known amount of money.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
	/// <summary>
	/// Money is set before the menu is left so the cards are drawn against this balance, and the
	/// 0.2 second wait lets the garage finish opening before any click lands in it.
	/// </summary>
	static Session Garage(long money = 0)
	{
		Session game = new Session();
		game.Find<Account>().Money = money;
		game.Do("call Menu Menu.CloseDailyReward", "click Play", "wait 0.2");
		return game;
	}

	[Fact]
	public void GarageOpensOnTheStrongestVehiclesTabAndTheCardsShowTheirParts()
	{
		Session game = new Session();
		Account account = game.Find<Account>();
		// Putting the school bus in the second slot makes Play open on FourthGroup instead of
		// FirstGroup; this path starts without closing the daily reward.
		account.selectedVehicle2 = game.Find<GameClasses>().Schoolbus;
		game.Do("click Play", "wait 0.2");
		Assert.True(game.Find<Menu>().FourthGroup.IsShown);
		Assert.False(game.Find<Menu>().FirstGroup.IsShown);
		game.Do("click Class1Cars", "wait 0.2");
		Assert.True(game.Get<dfSprite>("Car11").IsShown);
		Assert.Equal("Machine Gun", game.Get<dfLabel>("Car11/WeaponName").Text);
		Assert.Equal("Homing Missile", game.Get<dfLabel>("Car11/SpecialName").Text);
		Assert.Equal("HomingMissile", game.Get<dfSprite>("Car11/SpecialIcon").SpriteName);
		// At the starting weapon level the card shows Block0 empty and Block1 full, and the next
		// weapon step is priced 1000.
		Assert.Equal("upgrade_empty_icon", game.Get<dfSprite>("Car11/WeaponUpgrades/Block0").SpriteName);
		Assert.Equal("upgrade_full_icon", game.Get<dfSprite>("Car11/WeaponUpgrades/Block1").SpriteName);
		Assert.Equal("1000", game.Get<dfLabel>("Car11/WeaponUpgrades/Price").Text);
		// A locked card shows its price in short form on the Buy button: 5000 reads as 5K.
		Assert.Equal("5K", game.Get<dfButton>("Car12/Locked/Buy").Text);
		game.Do("click Class2Cars", "wait 0.2");
		Assert.Equal("EMP", game.Get<dfLabel>("Pickup22/SpecialName").Text);
		game.Do("click Class3Cars", "wait 0.2");
		Assert.Equal("UAVBot", game.Get<dfLabel>("Fourbyfour31/SpecialName").Text);
		Assert.Equal("Rocket Launcher", game.Get<dfLabel>("Fourbyfour33/WeaponName").Text);

		// The tooltip is fetched before hovering so the same widget can be checked twice: shown on
		// mouse enter, then deactivated by a click on its icon.
		dfLabel tooltip = game.Get<dfLabel>("Fourbyfour31/SpecialIcon/Tooltip");
		game.Do("call Fourbyfour31/SpecialIcon CarPartButton.OnMouseEnter");
		Assert.True(tooltip.IsShown);
		Assert.Equal("Spawns a friendly \n bot that fires \n at enemies", tooltip.Text);
		game.Do("click Fourbyfour31/SpecialIcon");
		Assert.False(tooltip.gameObject.activeSelf);
	}

	[Fact]
	public void PricesReadAsThousandsMillionsAndBillionsAndColourByMoney()
	{
		Session game = Garage(5000);
		Car car = game.Get<Car>("Car11");
		// Worked cases for getString: 1000 stays plain, 1500 becomes 1.5K, 2340000 becomes 2.3M
		// (one decimal, the rest dropped) and 1500000000 becomes 1.5B.
		Assert.Equal("1000", car.getString(1000));
		Assert.Equal("1.5K", car.getString(1500));
		Assert.Equal("2.3M", car.getString(2340000));
		Assert.Equal("1.5B", car.getString(1500000000));
		// getColor picks CanBuy when the price is at most the balance: 5000 against 5000 is
		// affordable, 5001 is not; the Upgrade price label and the locked Car13 Buy button follow
		// the same colouring.
		Assert.Equal(car.CanBuy, car.getColor(5000));
		Assert.Equal(car.CantBuy, car.getColor(5001));
		Assert.Equal(car.CanBuy, game.Get<dfLabel>("Car11/WeaponUpgrades/Price").Color);
		Assert.Equal(car.CantBuy, game.Get<dfButton>("Car13/Locked/Buy").TextColor);
	}

	[Fact]
	public void EquippingGoesThroughLimboAndEmptiesTheOtherSlotHoldingTheVehicle()
	{
		Session game = Garage();
		Account account = game.Find<Account>();
		account.Classes.Car2.unlocked = true;
		// Equip does not place the vehicle at once; it parks it in limboSelectedVehicle and shows
		// SelectOverlay until a slot or the overlay is clicked.
		game.Do("click Car12/Equip");
		Assert.Equal("Car2", account.limboSelectedVehicle.vehicleName);
		Assert.True(game.Get<dfButton>("SelectOverlay").IsShown);
		// Slot 2 is still locked, so this click leaves it empty and keeps the pending vehicle.
		game.Do("click SelectedCar2");
		Assert.Null(account.selectedVehicle2.vehicleName);
		account.vehicle2Unlocked = true;
		game.Do("click SelectedCar2");
		Assert.Equal("Car2", account.selectedVehicle2.vehicleName);
		Assert.Equal("car2_1", game.Get<dfSprite>("SelectedCar2/Vehicle").SpriteName);
		Assert.Null(account.limboSelectedVehicle);
		// A vehicle sits in one slot only: equipping Car2 into the first slot empties the second
		// slot and hides its Vehicle sprite.
		game.Do("click Car12/Equip", "click SelectedCar");
		Assert.Equal("Car2", account.selectedVehicle.vehicleName);
		Assert.Null(account.selectedVehicle2.vehicleName);
		Assert.False(game.Find<Menu>().SelectedCar2.transform.Find("Vehicle").gameObject.activeSelf);
		// Clicking the overlay instead of a slot cancels the pending choice and hides the overlay.
		game.Do("click Car11/Equip", "click SelectOverlay");
		Assert.Null(account.limboSelectedVehicle);
		Assert.False(game.Get<dfButton>("SelectOverlay").IsShown);
	}

	[Fact]
	public void BuyingAVehiclePaysWhenMoneyStaysAboveZeroElseOpensTheShopPrompt()
	{
		Session game = Garage(5000);
		Account account = game.Find<Account>();
		// With 5000 against a 5000 price the purchase is refused, the money is untouched and the
		// shop prompt opens, because buying needs money left above zero.
		game.Do("click Car12/Locked/Buy");
		Assert.False(account.Classes.Car2.unlocked);
		Assert.Equal(5000, account.Money);
		Assert.True(game.Find<Menu>().GoToShop.IsShown);
		game.Do("call Menu Menu.CloseGoToShop");
		account.Money = 5001;
		// One more coin lets it go through: 5001 - 5000 leaves 1, the price is kept as
		// highestCarPrice, the lock cover hides and Cash reads $1.
		game.Do("click Car12/Locked/Buy");
		Assert.True(account.Classes.Car2.unlocked);
		Assert.Equal(1, account.Money);
		Assert.Equal(5000, account.highestCarPrice);
		Assert.False(game.Get<dfSprite>("Car12/Locked").IsShown);
		Assert.Equal("$1", game.Get<dfLabel>("Cash").Text);
	}

	[Fact]
	public void UpgradesPayTheirStepUpToTheMaximum()
	{
		Session game = Garage(100000);
		Account account = game.Find<Account>();
		GameClasses.Upgrades upgrades = account.Classes.Car.myUpgrades;
		// One step on each track: weapon costs 1000, special 1125 and armor 1250, so 100000 drops
		// to 96625 and each count goes from 1 to 2.
		game.Do("click Car11/WeaponUpgrades/Upgrade", "click Car11/SpecialUpgrades/Upgrade", "click Car11/ArmorUpgrades/Upgrade");
		Assert.Equal(2, upgrades.weaponUpgradeCount);
		Assert.Equal(2, upgrades.specialUpgradeCount);
		Assert.Equal(2, upgrades.armorUpgradeCount);
		Assert.Equal(100000 - 1000 - 1125 - 1250, account.Money);
		Assert.Equal("car1_2", game.Get<dfSprite>("Car11/Sprite").SpriteName);
		// Four more weapon clicks: the steps from counts 2, 3 and 4 cost 2000, 4000 and 8000 and
		// reach the maximum of 5; the fourth click finds Max and charges nothing, leaving 96625 -
		// 14000 = 82625.
		for (int i = 0; i < 4; i++) game.Do("click Car11/WeaponUpgrades/Upgrade");
		Assert.Equal(5, upgrades.weaponUpgradeCount);
		Assert.Equal("Max", game.Get<dfLabel>("Car11/WeaponUpgrades/Price").Text);
		Assert.Equal(100000 - 2125 - 1250 - 1000 * (2 + 4 + 8), account.Money);

		// With only 100 left the armor step is refused, the count stays at 2 and the shop prompt
		// opens.
		account.Money = 100;
		game.Do("click Car11/ArmorUpgrades/Upgrade");
		Assert.Equal(2, upgrades.armorUpgradeCount);
		Assert.True(game.Find<Menu>().GoToShop.IsShown);
	}

	[Fact]
	public void TruckDropdownsListLockedItemsWithPricesAndBuyOrEquipThem()
	{
		Session game = Garage();
		Account account = game.Find<Account>();
		game.Do("click Class5Cars", "wait 0.2");
		dfDropdown weapons = game.Get<dfDropdown>("Truck51/WeaponDropdown");
		// Locked dropdown items carry their short price in brackets ahead of the name; the RailGun
		// entry at index 3 has no price.
		Assert.Equal("(16.4M)MachineGun", weapons.Items[0]);
		Assert.Equal("RailGun", weapons.Items[3]);
		Assert.Equal("StopTime", game.Get<dfDropdown>("Truck51/SpecialDropdown").Items[1]);
		// Setting SelectedIndex alone applies nothing until AdjustWeapon is called; without the
		// money the truck keeps RailGun and the shop prompt opens.
		game.Do("set Truck51/WeaponDropdown dfDropdown.SelectedIndex 0", "call Truck51/WeaponDropdown AdjustableItems.AdjustWeapon");
		Assert.Equal(GameClasses.gunTypes.RailGun, account.Classes.Truck.gunType);
		Assert.True(game.Find<Menu>().GoToShop.IsShown);

		// Here the balance equals the price exactly and the purchase succeeds, leaving 0, unlike
		// vehicle buying; the bought item then loses its price prefix.
		account.Money = 16384000;
		game.Do("set Truck51/WeaponDropdown dfDropdown.SelectedIndex 0", "call Truck51/WeaponDropdown AdjustableItems.AdjustWeapon");
		Assert.Equal(GameClasses.gunTypes.MachineGun, account.Classes.Truck.gunType);
		Assert.Equal(0, account.Money);
		Assert.Equal("MachineGun", weapons.Items[0]);
		// An unlocked special is equipped without charge, so the money stays at 0.
		game.Do("set Truck51/SpecialDropdown dfDropdown.SelectedIndex 1", "call Truck51/SpecialDropdown AdjustableItems.AdjustSpecial");
		Assert.Equal(GameClasses.specialTypes.StopTime, account.Classes.Truck.specialType);
		Assert.Equal(0, account.Money);
	}
}
