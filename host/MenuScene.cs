// The Menu scene (build index 0), built as the scripts expect it: Menu and its panels, the garage
// with five tabs of car cards, the three convoy slots, the level map, the crucible picks, the
// popups, the billing manager and the prefabs Menu instantiates. Bindings are `call` commands.
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds the scene by writing objects straight into the public fields of Menu and the helper
	/// components. Build creates the Menu first because every Build helper below takes it. Each
	/// helper only adds children under the transform it is given.
	/// </summary>
	static class MenuScene
	{
		public static void Build()
		{
			Make.Camera();
			Transform root = Make.Object("UI Root").transform;
			Menu menu = Make.Add<Menu>("Menu");
			menu.gameClassesPrefab = GameData.GameClassesPrefab();
			// account holds the prefab and accountPrefab holds that same prefab's gameObject, so
			// both fields point at one object.
			menu.account = GameData.AccountPrefab();
			menu.accountPrefab = menu.account.gameObject;
			GameObject theme = Make.Object("mainTheme");
			theme.AddComponent<AudioSource>();
			theme.AddComponent<DontDestroyOnLoad>();
			// Menu receives the theme through Make.Prefab, with its AudioSource and
			// DontDestroyOnLoad already added, rather than as the scene object itself.
			menu.mainTheme = Make.Prefab(theme);

			Transform items = Make.Object("MenuItems", root).transform;
			menu.MenuItems = items.gameObject;
			// All four sections go under MenuItems, so that one object is the parent of the title,
			// garage, map and crucible panels.
			BuildTitle(menu, items);
			BuildGarage(menu, items);
			BuildLevelSelect(menu, items);
			BuildCrucible(menu, items);
			menu.ResetScreen = Make.Sprite("ResetScreen", items, "reset_screen");
			// Reset names an action and no state to go to. Cancel is the reverse: it goes back to
			// the garage and runs no action.
			MenuButton(menu.ResetScreen.transform, "Reset", "Reset all data", Menu.MenuState.None, Menu.ButtonFunction.Reset);
			MenuButton(menu.ResetScreen.transform, "Cancel", "Back", Menu.MenuState.Garage, Menu.ButtonFunction.None);

			menu.Shop = Make.Sprite("Shop", root, "shop");
			menu.VideoAdText = Make.Label("VideoAdText", menu.Shop.transform);
			Make.Button("WatchVideo", menu.Shop.transform, "Watch video");
			// The pack buttons are numbered from 1, so the loop makes Pack1 to Pack6.
			for (int i = 1; i <= 6; i++) Make.Button("Pack" + i, menu.Shop.transform, "Pack " + i);
			// The shop buttons are plain dfButtons with no MenuButton, unlike the title and garage
			// buttons.
			Make.Button("Keys", menu.Shop.transform, "3 crucible keys");
			Make.Button("Close", menu.Shop.transform, "Close");
			menu.HouseAdShop = Make.Sprite("HouseAdShop", menu.Shop.transform, "house_ad").gameObject;
			menu.HouseAdShop.AddComponent<houseadnew>();
			menu.GoToShop = Make.Sprite("GoToShop", root, "not_enough_money");
			Make.Button("Go", menu.GoToShop.transform, "Go to shop");
			Make.Button("Close", menu.GoToShop.transform, "Close");
			menu.DailyReward = Make.Sprite("DailyReward", root, "daily_reward");
			Make.Label("Text", menu.DailyReward.transform, "Daily reward: 3 crucible keys");
			Make.Button("Close", menu.DailyReward.transform, "Close");
			menu.LoadingScreen = Make.Sprite("LoadingScreen", root, "loading");

			// These four markers and the two manager objects sit at the scene root, outside UI
			// Root.
			menu.LeftTop = Make.Object("MapLeftTop", null, -62, 0.5f);
			menu.RightBot = Make.Object("MapRightBot", null, -1.5f, -0.5f);
			Make.Object("LevelButtonLeftTop", null, -5.5f, 2.8f);
			Make.Object("LevelButtonRightBot", null, 5.5f, -2.8f);
			Make.Add<CheckLevelButtons>("CheckLevelButtons");
			Make.Add<UnibillManager>("UnibillManager");
		}

		/// <summary>
		/// Makes a dfButton and adds a MenuButton that carries the state to show and the action to
		/// run. Callers pass MenuState.None when only an action is wanted and ButtonFunction.None
		/// when only a state change is.
		/// </summary>
		static MenuButton MenuButton(Transform parent, string name, string text, Menu.MenuState goTo, Menu.ButtonFunction function, float x = 0, float y = 0)
		{
			MenuButton button = Make.Button(name, parent, text, x, y).gameObject.AddComponent<MenuButton>();
			button.GoToWhenClicked = goTo;
			button.myFunction = function;
			return button;
		}

		static void BuildTitle(Menu menu, Transform items)
		{
			menu.Title = Make.Sprite("Title", items, "title");
			Transform t = menu.Title.transform;
			MenuButton(t, "Play", "Play", Menu.MenuState.Garage, Menu.ButtonFunction.None);
			Make.Button("ShopButton", t, "Shop");
			MenuButton(t, "MoreGames", "More games", Menu.MenuState.None, Menu.ButtonFunction.MoreGames);
			MenuButton(t, "ResetData", "Reset data", Menu.MenuState.ResetData, Menu.ButtonFunction.None);
			// Quit gets a Quit component instead of a MenuButton.
			Make.Button("Quit", t, "Quit").gameObject.AddComponent<Quit>();
			menu.HouseAdMenu = Make.Sprite("HouseAdMenu", t, "house_ad").gameObject;
			menu.HouseAdMenu.AddComponent<houseadnew>();
		}

		static void BuildGarage(Menu menu, Transform items)
		{
			menu.Garage = Make.Sprite("Garage", items, "garage");
			Transform g = menu.Garage.transform;
			string[] groups = { "FirstGroup", "SecondGroup", "ThirdGroup", "FourthGroup", "FifthGroup" };
			dfSprite[] groupSprites = new dfSprite[5];
			for (int i = 0; i < 5; i++)
			{
				// Tab1 + i relies on MenuState declaring Tab1 to Tab5 in a row. The tab buttons
				// sit at y 3, at x -5, -3.8, -2.6, -1.4 and -0.2.
				MenuButton(g, "Class" + (i + 1) + "Cars", "Tab " + (i + 1), Menu.MenuState.Tab1 + i, Menu.ButtonFunction.None, -5 + 1.2f * i, 3);
				groupSprites[i] = Make.Sprite(groups[i], g, "tab" + (i + 1));
			}
			menu.FirstGroup = groupSprites[0];
			menu.SecondGroup = groupSprites[1];
			menu.ThirdGroup = groupSprites[2];
			menu.FourthGroup = groupSprites[3];
			menu.FifthGroup = groupSprites[4];
			// Three cards go to each tab. i / 3 picks the group and -4 + 4 * (i % 3) gives x -4, 0
			// or 4. For example, i = 7 lands in ThirdGroup at x 0. The cast assumes vehicleTypes
			// values run from 0 without gaps, and a VehicleCount above 15 would index past the
			// five groups.
			for (int i = 0; i < GameData.VehicleCount; i++) CarCard(menu, groupSprites[i / 3].transform, (GameClasses.vehicleTypes)i, -4 + 4 * (i % 3));

			menu.SelectedCar = Slot(menu, g, "SelectedCar", SelectCar.SlotType.Back, -4);
			menu.SelectedCar2 = Slot(menu, g, "SelectedCar2", SelectCar.SlotType.Middle, -2);
			menu.SelectedCar3 = Slot(menu, g, "SelectedCar3", SelectCar.SlotType.Front, 0);
			// The ZOrders rise from the back slot to the front slot, and the overlay's 20 is above
			// all three.
			menu.SelectedCar.ZOrder = 10;
			menu.SelectedCar2.ZOrder = 11;
			menu.SelectedCar3.ZOrder = 12;
			menu.selectOverlay = Make.Button("SelectOverlay", g, "Tap a slot");
			menu.selectOverlay.gameObject.AddComponent<MenuButton>().myFunction = Menu.ButtonFunction.Deselect;
			menu.selectOverlay.ZOrder = 20;
			// The overlay starts disabled.
			menu.selectOverlay.enabled = false;
			menu.Cash = Make.Label("Cash", g, "", 4, 3.2f);
			// Menu keeps the label that sits inside the KeysBox sprite, not the sprite itself.
			menu.Keys = Make.Label("Keys", Make.Sprite("KeysBox", g, "key", 5.5f, 3.2f).transform);
			MenuButton(g, "Drive", "Drive", Menu.MenuState.LevelSelect, Menu.ButtonFunction.None, 5, -3);
			Make.Button("ShopButton", g, "Shop", 3, -3);
		}

		/// <summary>
		/// The three garage slots share y -2.4 and differ only in x and slot type. Each slot's lock
		/// sprite starts inactive.
		/// </summary>
		static dfSprite Slot(Menu menu, Transform parent, string name, SelectCar.SlotType type, float x)
		{
			dfSprite sprite = Make.Sprite(name, parent, "slot", x, -2.4f);
			SelectCar slot = sprite.gameObject.AddComponent<SelectCar>();
			slot.slotType = type;
			slot.menu = menu;
			SlotParts(slot, sprite.transform);
			slot.locked = Make.Sprite("Locked", sprite.transform, "lock");
			slot.locked.gameObject.SetActive(false);
			return sprite;
		}

		/// <summary>
		/// Slot and Option both call this, so garage slots and crucible cards get the same child
		/// names and fill the same SelectCar fields.
		/// </summary>
		static void SlotParts(SelectCar slot, Transform t)
		{
			slot.vehicleSprite = Make.Sprite("Vehicle", t);
			slot.myWeaponIcon = Make.Sprite("WeaponIcon", t);
			slot.mySpecialIcon = Make.Sprite("SpecialIcon", t);
			slot.myArmorIcon = Make.Sprite("ArmorIcon", t, "armor");
			slot.weaponUpgradeAmount = Make.Label("WeaponAmount", t);
			slot.specialUpgradeAmount = Make.Label("SpecialAmount", t);
			slot.armorUpgradeAmount = Make.Label("ArmorAmount", t);
		}

		static void CarCard(Menu menu, Transform group, GameClasses.vehicleTypes type, float x)
		{
			dfSprite card = Make.Sprite(type.ToString(), group, "card", x, 0.5f);
			Car car = card.gameObject.AddComponent<Car>();
			Transform t = card.transform;
			car.thisType = type;
			car.menu = menu;
			car.CanBuy = new Color(0, 1, 0);
			car.CantBuy = new Color(1, 0, 0);
			car.Max = new Color(0.5f, 0.5f, 0.5f);
			car.vehicleSprite = Make.Sprite("Sprite", t);
			Make.Button("Equip", t, "Equip").gameObject.AddComponent<MenuButton>().myFunction = Menu.ButtonFunction.EquipCar;
			// One call fills both the icon field and its tooltip field through the out parameter.
			car.WeaponIcon = PartIcon(t, "WeaponIcon", out car.WeaponTooltip);
			car.SpecialIcon = PartIcon(t, "SpecialIcon", out car.SpecialTooltip);
			car.WeaponName = Make.Label("WeaponName", t);
			car.SpecialName = Make.Label("SpecialName", t);
			car.WeaponUpgrades = Upgrades(t, "WeaponUpgrades", Menu.ButtonFunction.UpgradeWeapon, out car.WeaponUpgradePrice);
			car.SpecialUpgrades = Upgrades(t, "SpecialUpgrades", Menu.ButtonFunction.UpgradeSpecial, out car.SpecialUpgradePrice);
			car.ArmorUpgrades = Upgrades(t, "ArmorUpgrades", Menu.ButtonFunction.UpgradeArmor, out car.ArmorUpgradePrice);
			car.Locked = Make.Sprite("Locked", t, "locked");
			// The Buy button is a child of the Locked sprite and has empty text.
			Make.Button("Buy", car.Locked.transform, string.Empty).gameObject.AddComponent<MenuButton>().myFunction = Menu.ButtonFunction.BuyCar;
			// This is true for every type declared at or after Truck51 in the enum's order. Both
			// dropdowns below are still made for every card.
			car.hasAdjustableLoadout = type >= GameClasses.vehicleTypes.Truck51;
			// The weapon list gets 5 slots and the special list gets 7. Each slot is a null string
			// until something fills it.
			car.adjustableWeapons = Dropdown(car, t, "WeaponDropdown", true, 5);
			car.adjustableSpecials = Dropdown(car, t, "SpecialDropdown", false, 7);
		}

		static dfSprite PartIcon(Transform card, string name, out dfLabel tooltip)
		{
			dfSprite icon = Make.Sprite(name, card);
			CarPartButton part = icon.gameObject.AddComponent<CarPartButton>();
			// The chained assignment gives the out parameter and the CarPartButton the same label,
			// which then starts disabled.
			tooltip = part.Tooltip = Make.Label("Tooltip", icon.transform);
			tooltip.enabled = false;
			return icon;
		}

		static dfSprite Upgrades(Transform card, string name, Menu.ButtonFunction function, out dfLabel price)
		{
			dfSprite blocks = Make.Sprite(name, card);
			// Five blocks, Block0 to Block4, come first, followed by the upgrade button and the
			// price label.
			for (int i = 0; i < 5; i++) Make.Sprite("Block" + i, blocks.transform);
			MenuButton(blocks.transform, "Upgrade", "+", Menu.MenuState.None, function);
			price = Make.Label("Price", blocks.transform);
			return blocks;
		}

		static AdjustableItems Dropdown(Car car, Transform card, string name, bool weapons, int count)
		{
			dfDropdown dropdown = Make.Add<dfDropdown>(name, card);
			dropdown.Items = new string[count];
			AdjustableItems items = dropdown.gameObject.AddComponent<AdjustableItems>();
			items.myCar = car;
			items.thisDropDown = dropdown;
			items.WeaponMenu = weapons;
			return items;
		}

		/// <summary>The map: 5 worlds of 25 level buttons along a path, and the crucible button (level 99).</summary>
		static void BuildLevelSelect(Menu menu, Transform items)
		{
			menu.LevelSelect = Make.Sprite("LevelSelect", items, "world_map");
			// The collider's 64 by 7.2 is this 6400 by 720 size divided by 100.
			menu.LevelSelect.Size = new Vector2(6400, 720);
			menu.LevelSelect.gameObject.AddComponent<Drag>();
			Make.Box(menu.LevelSelect.gameObject, 64, 7.2f);
			for (int w = 0; w < 5; w++)
			{
				Transform world = Make.Sprite("World" + (w + 1), menu.LevelSelect.transform).transform;
				// With n = w * 25 + l running from 0 to 124, x = 1 + 0.5n runs from 1 to 63, and y
				// = (n % 10 - 5) * 0.2 repeats from -1 to 0.8 every ten levels. For example, w = 1
				// and l = 3 give n = 28, x = 15 and y = 0.6.
				for (int l = 0; l < 25; l++) LevelButton(world, w, l, 1 + 0.5f * (w * 25 + l), ((w * 25 + l) % 10 - 5) * 0.2f);
			}
			// The crucible button reuses LevelButton with world 0 and level 99, placed at (2, 2).
			LevelButton(Make.Sprite("Crucible", menu.LevelSelect.transform).transform, 0, 99, 2, 2);
			menu.LevelSelectReturn = Make.Sprite("LevelSelectReturn", items);
			MenuButton(menu.LevelSelectReturn.transform, "Back", "Back", Menu.MenuState.Garage, Menu.ButtonFunction.None, -5, -3);
			Make.Button("Larger", menu.LevelSelectReturn.transform, "+", 5, -3);
			Make.Button("Smaller", menu.LevelSelectReturn.transform, "-", 5.5f, -3);
		}

		static void LevelButton(Transform world, int w, int l, float x, float y)
		{
			// Level is stored 0-based, while the object name and text use l + 1. Only 99 switches
			// both to "Crucible".
			dfButton button = Make.Button(l == 99 ? "Crucible" : "Level" + (l + 1), world, l == 99 ? "Crucible" : (l + 1).ToString(), x, y);
			// All 126 buttons, crucible included, carry this tag.
			button.tag = "LevelButton";
			LevelButton level = button.gameObject.AddComponent<LevelButton>();
			level.World = w;
			level.Level = l;
		}

		static void BuildCrucible(Menu menu, Transform items)
		{
			menu.CrucibleOptions = Make.Sprite("CrucibleOptions", items, "crucible");
			Transform t = menu.CrucibleOptions.transform;
			// The three clickable options sit at y 0.5 and the two chosen ones at y -2.5. The
			// chosen ones reuse x -3 and 0.
			menu.Option1 = Option(t, "Option1", true, -3);
			menu.Option2 = Option(t, "Option2", true, 0);
			menu.Option3 = Option(t, "Option3", true, 3);
			menu.Chosen1 = Option(t, "Chosen1", false, -3);
			menu.Chosen2 = Option(t, "Chosen2", false, 0);
		}

		static dfSprite Option(Transform parent, string name, bool clickable, float x)
		{
			dfSprite sprite = Make.Sprite(name, parent, "option", x, clickable ? 0.5f : -2.5f);
			CrucibleOption option = sprite.gameObject.AddComponent<CrucibleOption>();
			option.canClick = clickable;
			Transform shown = Make.Sprite("Car", sprite.transform).transform;
			// The SelectCar is on a child named Car, not on the option sprite. Unlike Slot, its
			// slotType and menu are left unset.
			option.thisCar = shown.gameObject.AddComponent<SelectCar>();
			SlotParts(option.thisCar, shown);
			return sprite;
		}
	}
}
