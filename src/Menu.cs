/*
 * Runs the main menu. Start finds or creates the GameClasses and Account objects, then SetMenu
 * resets the panels and fills the car slots from the account. Buttons call SwitchState to move
 * between garage tabs, level select, crucible picking and reset, and CurrentActive holds the panel
 * to hide on the next switch. Purchases and upgrades subtract from account.Money, then refresh the
 * cash label and every Car's prices, or open the go-to-shop popup when money is short. StartGame
 * shows the loading screen and loads the game scene.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	
	public Account account;
	public GameObject accountPrefab;
	public GameObject MenuItems;
	
	public GameObject HouseAdMenu;
	public GameObject HouseAdShop;

	public dfSprite Title;
	public dfSprite Garage;
	public dfSprite Shop;
	
	public dfLabel VideoAdText;
	public dfSprite GoToShop;
	public dfSprite DailyReward;
	public dfLabel Cash;
	public dfLabel Keys;
	
	public dfSprite SelectedCar;
	public dfSprite SelectedCar2;
	public dfSprite SelectedCar3;
	
	public dfButton Class1Cars;
	public dfButton Class2Cars;
	public dfButton Class3Cars;
	public dfButton Class4Cars;
	public dfButton Class5Cars;
	
	public dfSprite FirstGroup;
	public dfSprite SecondGroup;
	public dfSprite ThirdGroup;
	public dfSprite FourthGroup;
	public dfSprite FifthGroup;
	
	public dfSprite LevelSelect;
	public dfSprite LevelSelectReturn;
	
	public dfSprite CrucibleOptions;
	public dfSprite Option1;
	public dfSprite Option2;
	public dfSprite Option3;
	public dfSprite Chosen1;
	public dfSprite Chosen2;
	/// <summary>
	/// Counts crucible picks since the options panel opened. Picks 0 and 1 fill the back and middle
	/// slots, and pick 2 fills the front slot and starts the game.
	/// </summary>
	int crucibleCounter;	
	
	public dfSprite CurrentActive;
	public dfSprite Selected_Car;
	public dfSprite Selected_Pickup;
	public dfSprite Selected_Fourbyfour;
	public dfSprite Selected_Bus;
	public dfSprite Selected_Truck;
	
	public GameClasses gameClasses;
	public GameObject gameClassesPrefab;
	
	public GameObject LeftTop;
	public GameObject RightBot;

	public dfSprite LoadingScreen;
	
	public dfButton selectOverlay;
	
	public dfSprite ResetScreen;
	
	public GameObject mainTheme;
	
	
	public enum MenuState
	{
		None,
		Title,
		Garage,
		Tab1,
		Tab2,
		Tab3,
		Tab4,
		Tab5,
		LevelSelect,
		ResetData,
		CrucibleOptions,
	}
	
	public enum ButtonFunction{
		None,
		EquipCar,
		PlayGame,
		UpgradeWeapon,
		UpgradeSpecial,
		UpgradeArmor,
		BuyCar,
		Reset,
		Deselect,
		MoreGames,
	}
	
	/// <summary>
	/// Budget handed to each crucible option when it rolls a car. It is reset to 30 whenever the
	/// crucible panel opens and is replaced by the value each pick passes in.
	/// </summary>
	int resources = 30;
	
	// Use this for initialization
	void Start () {
		
		gameClasses = FindObjectOfType(typeof(GameClasses)) as GameClasses;
		
		// Popups are enabled but their objects are inactive, so the Open methods only need
		// SetActive(true). This comes before the Account is made, whose Awake may open the daily
		// reward.
		Shop.enabled = true;
		Shop.gameObject.SetActive(false);
		
		GoToShop.enabled = true;
		GoToShop.gameObject.SetActive(false);
		
		DailyReward.enabled = true;
		DailyReward.gameObject.SetActive(false);
		
		// When no Account exists yet, GameClasses and Account are both created from their prefabs
		// and the loading screen starts hidden. Otherwise the objects already in the scene are
		// reused.
		if(FindObjectOfType(typeof(Account)) as Account == null){
			GameObject tempObject = Instantiate(gameClassesPrefab,gameClassesPrefab.transform.position,gameClassesPrefab.transform.rotation) as GameObject;
			gameClasses = tempObject.GetComponent<GameClasses>();
			
			GameObject accountObject = Instantiate(accountPrefab,accountPrefab.transform.position,accountPrefab.transform.rotation) as GameObject;
			account = accountObject.GetComponent<Account>();
			
			LoadingScreen.gameObject.SetActive(false);
			LoadingScreen.enabled = true;
		}
		else{
			gameClasses = FindObjectOfType(typeof(GameClasses)) as GameClasses;
			account = FindObjectOfType(typeof(Account)) as Account;	
		}
		// SetMenu reads account, so it can only run after one of the branches above has assigned
		// it.
		SetMenu();
		
		// The music object is looked up by name, so only one object named mainTheme is ever
		// created here, however often Start runs.
		if(GameObject.Find("mainTheme") == null){
			GameObject tempAudio = Instantiate(mainTheme,Vector3.zero,Quaternion.identity) as GameObject;
			tempAudio.name = "mainTheme";
		}
		
		// The rewarded-video service is initialised with the device's unique identifier as the
		// user id.
		Supersonic.init();
		Supersonic.initRewardedVideo("SUPERSONIC_APP_KEY",SystemInfo.deviceUniqueIdentifier);
		
    	
	}
	
	public void SetVideoReward(){
		// The reward is half the dearest car bought, capped at 200000. A highest price of 150001
		// gives 75000 after integer division. A price of 600000 gives 300000, which is then cut to
		// 200000.
		account.videoMoney = account.highestCarPrice/2;
		
		if(account.videoMoney > 200000){
			account.videoMoney = 200000;	
		}
		
		VideoAdText.Text = "Earn $" + account.videoMoney.ToString() + "\nby watching\na video ad!";
	}
	
	public void ShowRewardVideo(){
		Supersonic.showRewardedVideo();
	}
	
	public void giveVideoReward(){
		// Pays account.videoMoney, which SetVideoReward recomputes each time the shop opens, and
		// saves at once.
		account.GiveMoney(account.videoMoney);
		account.SaveContent();
	}
	
	public void MenuAdClicked(){
		HouseAdMenu.GetComponent<houseadnew>().Clicky();
	}
	
	public void ShopAdClicked(){
		HouseAdShop.GetComponent<houseadnew>().Clicky();
	}
	
	public void OpenDailyReward(){
		DailyReward.gameObject.SetActive(true);
	}
	
	public void CloseDailyReward(){
		DailyReward.gameObject.SetActive(false);	
	}
	
	public void OpenGoToShop(){
		GoToShop.gameObject.SetActive(true);
	}
	
	public void CloseGoToShop(){
		GoToShop.gameObject.SetActive(false);	
	}
	
	public void GoShop(){
		CloseGoToShop();
		OpenShop();
	}
	
	public void OpenShop(){
		// The reward is recomputed before the shop appears, so its text follows the latest
		// highestCarPrice.
		SetVideoReward();
		 Shop.gameObject.SetActive(true);
	 	HouseAdShop.SetActive(true);
	}
	
	public void CloseShop(){
		Shop.gameObject.SetActive(false);
		HouseAdShop.SetActive(false);
	}
		
	public void SetCrucible(){
		// All three options roll a car from the same current budget.
		Option1.GetComponent<CrucibleOption>().setCar(resources);
		Option2.GetComponent<CrucibleOption>().setCar(resources);
		Option3.GetComponent<CrucibleOption>().setCar(resources);
	}
	
	public void SelectCrucibleCar(GameClasses.Vehicle vehicle, int newResources){
		
		
		
		// The value passed in by the pick replaces the budget before the options reroll, so the
		// next roll uses it.
		resources = newResources;
		
		if(crucibleCounter == 0){
			account.selectedVehicle = vehicle;
			Chosen1.GetComponent<CrucibleOption>().SetCarSprites(vehicle);
			SetCrucible();
		}
		else if (crucibleCounter == 1){
			account.selectedVehicle2 = vehicle;
			Chosen2.GetComponent<CrucibleOption>().SetCarSprites(vehicle);
			SetCrucible();
		}
		else if (crucibleCounter == 2){
			account.selectedVehicle3 = vehicle;
			// The third pick fills the front slot, sets CrucibleLevel to 92 and loads the game. A
			// counter above 2 matches no branch and only keeps rising.
			account.CrucibleLevel = 92;
			StartGame();
		}
		
		crucibleCounter++;
	}
	
	public void SetMenu(){
		RefreshCash();
		
		//deactivate all menu items
		foreach(Transform child in MenuItems.transform){
			child.gameObject.SetActive(true);
			if(child.gameObject.GetComponent<dfSprite>() != null){
				child.gameObject.GetComponent<dfSprite>().enabled = false;
			}
		}
		
		// Garage children get the same treatment, with labels disabled as well as sprites.
		foreach(Transform garageChild in Garage.transform){
			garageChild.gameObject.SetActive(true);
			if(garageChild.gameObject.GetComponent<dfSprite>() != null){
				garageChild.gameObject.GetComponent<dfSprite>().enabled = false;
			}
			if(garageChild.gameObject.GetComponent<dfLabel>() != null){
				garageChild.gameObject.GetComponent<dfLabel>().enabled = false;
			}
		}
		//Activate Title Menu
		if(Title.gameObject.activeInHierarchy == false){
			Title.gameObject.SetActive(true);
		}
		Title.enabled = true;
		CurrentActive = Title;
		
		// The back slot is filled whenever its vehicle has a name. The middle and front slots also
		// need their unlock flags; otherwise their lock icon is shown.
		if(account.selectedVehicle.vehicleName != string.Empty){
			equipCar(SelectCar.SlotType.Back,account.selectedVehicle);
		}
		
		if(account.vehicle2Unlocked && account.selectedVehicle2.vehicleName != string.Empty){
			equipCar(SelectCar.SlotType.Middle, account.selectedVehicle2);
		}
		else{
			SelectedCar2.gameObject.GetComponent<SelectCar>().locked.gameObject.SetActive(true);
		}
		if(account.vehicle3Unlocked && account.selectedVehicle3.vehicleName != string.Empty){
			equipCar(SelectCar.SlotType.Front, account.selectedVehicle3);
		}
		else{
			SelectedCar3.gameObject.GetComponent<SelectCar>().locked.gameObject.SetActive(true);
		}
		
		// After the slots are set, every Car in the scene refreshes its display.
		Car[] cars = FindObjectsOfType(typeof(Car)) as Car[];
		
		foreach(Car car in cars){
			car.SetCarUnit();
		}
	}
		
	public void RefreshCash(){
		// Does nothing while no account is assigned.
		if(account == null){
			return;	
		}
		
		// Currency formatting follows the current culture. In en-US, 1500 becomes "$1,500.00", and
		// the Replace drops ".00" to give "$1,500".
		string CashString = account.Money.ToString("C");
		CashString = CashString.Replace(".00", string.Empty);
		Cash.Text = CashString;
		Keys.Text = "X " + account.CrucibleTokens.ToString();
	}
	
	public void ShowAd(){
		ResumeGame();
	}
	
	public void ResumeGame(){
		
		// Each call initialises and loads an interstitial ad, then shows the garage and hides the
		// loading screen.
		AdmobAd.Instance().Init("ADMOB_AD_UNIT_ID");
		AdmobAd.Instance().LoadInterstitialAd();
		
		SwitchState(MenuState.Garage);
		LoadingScreen.gameObject.SetActive(false);	
	}
	
	public void StartGame(){
		LoadingScreen.gameObject.SetActive(true);
		// The loading screen is shown before the scene load, so it stays visible until the scene
		// is replaced.
		Application.LoadLevel("RoadOfRage");
	}
	
	public void SetLimboCar(GameClasses.Vehicle vehicleToEquip){
		// The tapped vehicle waits here until a slot takes it through equipCar(slotType), or
		// ResetLimbo clears it.
		account.limboSelectedVehicle = vehicleToEquip;
		
		selectOverlay.enabled = true;
		
		// Keeps the overlay's ZOrder below the front slot's. With the front slot at 10 and the
		// overlay at 12, the overlay drops to 9; an overlay at 5 stays at 5.
		if(selectOverlay.ZOrder >= SelectedCar3.ZOrder){
			selectOverlay.ZOrder = SelectedCar3.ZOrder -1;	
		}
		
	}
	
	public void ResetLimbo(){
		account.limboSelectedVehicle = null;	
		
		selectOverlay.enabled = false;
	}
	
	/// <summary>
	/// Puts the given vehicle straight into a slot and redraws that slot, without checking the
	/// other slots. SetMenu uses it to restore saved selections.
	/// </summary>
	public void equipCar(SelectCar.SlotType slotType, GameClasses.Vehicle vehicleToEquip){
		
		if(slotType == SelectCar.SlotType.Back){
			account.selectedVehicle = vehicleToEquip;
			SelectedCar.gameObject.GetComponent<SelectCar>().SetCar();
		}
		else if(slotType == SelectCar.SlotType.Middle){
			account.selectedVehicle2 = vehicleToEquip;
			SelectedCar2.gameObject.GetComponent<SelectCar>().SetCar();
		}
		else if(slotType == SelectCar.SlotType.Front){
			account.selectedVehicle3 = vehicleToEquip;
			SelectedCar3.gameObject.GetComponent<SelectCar>().SetCar();
		}
		
	}
	
	/// <summary>
	/// Moves the vehicle held in limbo into the chosen slot. Any other slot whose vehicle has the
	/// same name is emptied: its SelectCar is reset and it gets a new blank Vehicle, so the chosen
	/// vehicle ends up in one slot only. Limbo is cleared at the end.
	/// </summary>
	public void equipCar(SelectCar.SlotType slotType){
		
		
		if(slotType == SelectCar.SlotType.Back){
			account.selectedVehicle = account.limboSelectedVehicle;
			// If the back slot takes "Pickup" while the middle slot already holds "Pickup", the
			// middle slot is blanked. The front slot is untouched unless it also holds "Pickup".
			if(account.selectedVehicle2.vehicleName == account.selectedVehicle.vehicleName){
				SelectedCar2.gameObject.GetComponent<SelectCar>().resetCar();
				account.selectedVehicle2 = new GameClasses.Vehicle();
			}
			
			if(account.selectedVehicle3.vehicleName == account.selectedVehicle.vehicleName){
				SelectedCar3.gameObject.GetComponent<SelectCar>().resetCar();
				account.selectedVehicle3 = new GameClasses.Vehicle();
			}
		}
		else if(slotType == SelectCar.SlotType.Middle){
			account.selectedVehicle2 = account.limboSelectedVehicle;
			if(account.selectedVehicle.vehicleName == account.selectedVehicle2.vehicleName){
				SelectedCar.gameObject.GetComponent<SelectCar>().resetCar();
				account.selectedVehicle = new GameClasses.Vehicle();
			}
			if(account.selectedVehicle3.vehicleName == account.selectedVehicle2.vehicleName){
				SelectedCar3.gameObject.GetComponent<SelectCar>().resetCar();
				account.selectedVehicle3 = new GameClasses.Vehicle();
			}
		}
		else if(slotType == SelectCar.SlotType.Front){
			account.selectedVehicle3 = account.limboSelectedVehicle;
			if(account.selectedVehicle.vehicleName == account.selectedVehicle3.vehicleName){
				SelectedCar.gameObject.GetComponent<SelectCar>().resetCar();
				account.selectedVehicle = new GameClasses.Vehicle();
			}
			
			if(account.selectedVehicle2.vehicleName == account.selectedVehicle3.vehicleName){
				SelectedCar2.gameObject.GetComponent<SelectCar>().resetCar();
				account.selectedVehicle2 = new GameClasses.Vehicle();
			}
		}
		
		ResetLimbo();
	}
	
	public void UnlockVehicle(Car vehicleToUnlock){
		// The cost is unlockPrice times 1000, cast to long, so an unlockPrice of 2.5 costs 2500.
		// Money must be strictly above the cost: holding exactly 2500 opens the go-to-shop popup
		// instead.
		if(account.Money -(long)(vehicleToUnlock.thisVehicle.myUpgrades.unlockPrice*1000f) > 0){
			account.Money = account.Money -(long)(vehicleToUnlock.thisVehicle.myUpgrades.unlockPrice*1000f);
			RefreshCash();
			SetCarUnitLabels();
			vehicleToUnlock.thisVehicle.unlocked = true;
			vehicleToUnlock.Locked.enabled = false;
			// highestCarPrice keeps the dearest purchase, and the video reward is derived from it.
			account.highestCarPrice = System.Math.Max(account.highestCarPrice, (long)(vehicleToUnlock.thisVehicle.myUpgrades.unlockPrice*1000f));
		}
		else{
			OpenGoToShop();
		}
	}
	
	public void UpgradeWeapon(Car carUnit){
		GameClasses.Vehicle vehicle = carUnit.thisVehicle;
		int WeaponCount;
		
		// Vehicles with an adjustable loadout keep one weapon upgrade count per gun type, indexed
		// by gunType. Other vehicles keep a single count.
		if(vehicle.myUpgrades.hasAdjustableLoadout){
			WeaponCount	= vehicle.myUpgrades.AdjustableWeaponUpgradeCount[(int)vehicle.gunType];
		}
		else{
			WeaponCount	= vehicle.myUpgrades.weaponUpgradeCount;	
		}
		
		// At the maximum count nothing happens, not even the shop popup.
		if(WeaponCount +1 <= vehicle.myUpgrades.maxWeaponUpgrades){
		
			// The price is the cost table entry at count minus one, times unlockPrice, truncated
			// to long. Count 1 with entry 3 and unlockPrice 2.5 costs 7. Spending down to exactly
			// zero is allowed here.
			if(account.Money -(long)(vehicle.myGun.WeaponUpgradeCost[WeaponCount-1]* vehicle.myUpgrades.unlockPrice) >= 0){
				account.Money = account.Money -(long)(vehicle.myGun.WeaponUpgradeCost[WeaponCount-1]* vehicle.myUpgrades.unlockPrice);
				WeaponCount++;
				
				if(vehicle.myUpgrades.hasAdjustableLoadout){
					// The new count is written back to the same place it was read from.
					vehicle.myUpgrades.AdjustableWeaponUpgradeCount[(int)vehicle.gunType] = WeaponCount;
				}
				else{
					vehicle.myUpgrades.weaponUpgradeCount = WeaponCount;
				}
				
				
				// The car redraws its weapon upgrades, then cash and all price labels refresh.
				carUnit.SetWeaponUpgrades();
				RefreshCash();
				SetCarUnitLabels();
			}
			else{
				OpenGoToShop();
			}
		}
	}
	
	public void UpgradeSpecial(Car carUnit){
		GameClasses.Vehicle vehicle = carUnit.thisVehicle;
		
		int SpecialCount;
		
		if(vehicle.myUpgrades.hasAdjustableLoadout){
			// Special upgrades follow the same pattern, keyed by specialType when the loadout is
			// adjustable.
			SpecialCount	= vehicle.myUpgrades.AdjustableSpecialUpgradeCount[(int)vehicle.specialType];
		}
		else{
			SpecialCount	= vehicle.myUpgrades.specialUpgradeCount;	
		}
		 
		if((SpecialCount +1 <= vehicle.myUpgrades.maxSpecialUpgrades)){
		
			if(account.Money -(long)(vehicle.mySpecial.SpecialUpgradeCost[SpecialCount-1] * vehicle.myUpgrades.unlockPrice) >= 0){
				account.Money = account.Money -(long)(vehicle.mySpecial.SpecialUpgradeCost[SpecialCount-1] * vehicle.myUpgrades.unlockPrice);
				
				SpecialCount++;
				
				if(vehicle.myUpgrades.hasAdjustableLoadout){
					vehicle.myUpgrades.AdjustableSpecialUpgradeCount[(int)vehicle.specialType]= SpecialCount;
				}
				else{
					vehicle.myUpgrades.specialUpgradeCount = SpecialCount;	
				}
				
				carUnit.SetSpecialUpgrades();
				RefreshCash();
			}
			else{
				OpenGoToShop();
			}
		}
		// Prices refresh on every call, even when the upgrade was refused or already at the
		// maximum.
		SetCarUnitLabels();
	}
	
	public void UpgradeArmor(Car carUnit){
		GameClasses.Vehicle vehicle = carUnit.thisVehicle;
		if(vehicle.myUpgrades.armorUpgradeCount +1 <= vehicle.myUpgrades.maxArmorUpgrades){
			// Armor uses one count per vehicle and one cost table on GameClasses, scaled by
			// unlockPrice like the other upgrades. Count 2 reads entry 1.
			if(account.Money -(long)(gameClasses.ArmorUpgradeCost[vehicle.myUpgrades.armorUpgradeCount-1] * vehicle.myUpgrades.unlockPrice) >= 0){
				account.Money = account.Money -(long)(gameClasses.ArmorUpgradeCost[vehicle.myUpgrades.armorUpgradeCount-1] * vehicle.myUpgrades.unlockPrice);
				vehicle.myUpgrades.armorUpgradeCount++;
				carUnit.SetArmorUpgrades();
				RefreshCash();
			}
			else{
				OpenGoToShop();
			}
		}
		SetCarUnitLabels();
	}
	
	
	
	void SetCarUnitLabels(){
		// Every Car in the scene redraws its prices, so labels match the money and counts after
		// any purchase.
		Car[] cars = FindObjectsOfType(typeof(Car)) as Car[];
		
		foreach(Car car in cars){
			car.SetPrices();
		}
	}
	
	/// <summary>
	/// Only PlayGame, Reset, Deselect and MoreGames act here. Any other value does nothing.
	/// </summary>
	public void DoFunction(ButtonFunction functionToDo){
		if(functionToDo == ButtonFunction.PlayGame){
			StartGame();
		}
		else if (functionToDo == ButtonFunction.Reset){
			account.Reset();
		}
		else if (functionToDo == ButtonFunction.Deselect){
			ResetLimbo();	
		}
		else if (functionToDo == ButtonFunction.MoreGames){
			// If opening the store link throws, the store's web page is opened instead.
			try {
            	Application.OpenURL("market://search?q=pub:WelbeVel");
        	} catch {
			   //Open the Market through the web
			   Application.OpenURL("https://play.google.com/store/apps/developer?id=WelbeVel");
			}
		}
	}
	
	public void SwitchState(MenuState toState){
		// The panel shown before the switch is hidden first. Branches that refuse the switch
		// enable it again.
		CurrentActive.enabled = false;
		
		// Hides all five tab groups, then shows the one GetGroup picks for the selected vehicles.
		// Cash, the keys sprite and the three slots are shown with it.
		if(toState == MenuState.Garage){
			LevelSelectReturn.enabled = false;
			
			Garage.enabled = true;
			FirstGroup.gameObject.SetActive(false);
			SecondGroup.gameObject.SetActive(false);
			ThirdGroup.gameObject.SetActive(false);
			FourthGroup.gameObject.SetActive(false);
			FifthGroup.gameObject.SetActive(false);
			
			dfSprite Group = GetGroup();
			
			Group.enabled = true;
			Group.gameObject.SetActive(true);
			
			CurrentActive = Group;
			
			Cash.enabled = true;
			// The keys count is shown by enabling the sprite that holds its label.
			Keys.gameObject.transform.parent.GetComponent<dfSprite>().enabled = true;
			
			SelectedCar.enabled = true;
			SelectedCar2.enabled = true;
			SelectedCar3.enabled = true;
			

			selectOverlay.enabled = false;
			
			if(HouseAdMenu.activeInHierarchy){
				HouseAdMenu.SetActive(false);
			}
			
		}
		if(toState == MenuState.Tab1){
			
			FirstGroup.enabled = true;
			FirstGroup.gameObject.SetActive(true);
			CurrentActive = FirstGroup;
		}
		if(toState == MenuState.Tab2){
			SecondGroup.enabled = true;
			SecondGroup.gameObject.SetActive(true);
			CurrentActive = SecondGroup;
		}
		if(toState == MenuState.Tab3){
			ThirdGroup.enabled = true;
			ThirdGroup.gameObject.SetActive(true);
			CurrentActive = ThirdGroup;
		}
		if(toState == MenuState.Tab4){
			FourthGroup.enabled = true;
			FourthGroup.gameObject.SetActive(true);
			CurrentActive = FourthGroup;
		}
		if(toState == MenuState.Tab5){
			FifthGroup.enabled = true;
			FifthGroup.gameObject.SetActive(true);
			CurrentActive = FifthGroup;
		}
		if(toState == MenuState.LevelSelect){
			
			// Level select is refused while the back slot's name is empty or null, or an unlocked
			// middle or front slot's name is. In that case the previous panel returns and nothing
			// is saved.
			if(account.selectedVehicle.vehicleName == string.Empty || account.selectedVehicle.vehicleName == null || ((account.selectedVehicle2.vehicleName == string.Empty || account.selectedVehicle2.vehicleName == null) && account.vehicle2Unlocked == true) || ((account.selectedVehicle3.vehicleName == string.Empty || account.selectedVehicle3.vehicleName == null)&& account.vehicle3Unlocked == true)){
				CurrentActive.enabled = true;
				return;
			}
			
			// Both game data and account are saved before level select opens.
			gameClasses.SaveContent();
			account.SaveContent();

			Garage.enabled = false;
			
			if(LevelSelect.gameObject.activeInHierarchy == false)
			{
				LevelSelect.gameObject.SetActive(true);	
			}
			
			// Buttons are locked or unlocked before the current one is looked for.
			SetLevelSelectButtons();
			
			GameObject currentLevelButton = null;
			
			// Finds the button for the account's current world and level. The break leaves only
			// the inner loop; after that, the null check makes the remaining worlds skip the
			// lookup.
			foreach(Transform worldTransform in LevelSelect.transform){
				foreach(Transform levelChild in worldTransform.transform){
					if(currentLevelButton == null){
						LevelButton levelButton = levelChild.gameObject.GetComponent<LevelButton>();
					
						if(levelButton.World == account.currentWorld && levelButton.Level == account.currentLevel){
							currentLevelButton = levelButton.gameObject;
							break;
						}	
					}
				}	
			}
			
			if(currentLevelButton != null){
				// The map is placed relative to RightBot from the found button's local position.
				// It is then clamped so x lies between LeftTop.x and RightBot.x and y between
				// RightBot.y and LeftTop.y. For example, an x left of LeftTop.x is set to
				// LeftTop.x.
				LevelSelect.transform.position = new Vector3(RightBot.transform.position.x+(currentLevelButton.transform.localPosition.x*-1+1.52f),RightBot.transform.position.y+(currentLevelButton.transform.localPosition.y*-1-.76f),0);
				
				if(LevelSelect.transform.position.x < LeftTop.transform.position.x){
					LevelSelect.transform.position = new Vector3(LeftTop.transform.position.x,LevelSelect.transform.position.y, LevelSelect.transform.position.z);
				}
				if(LevelSelect.transform.position.x > RightBot.transform.position.x){
					LevelSelect.transform.position = new Vector3(RightBot.transform.position.x,LevelSelect.transform.position.y, LevelSelect.transform.position.z);
				}
				if(LevelSelect.transform.position.y> LeftTop.transform.position.y){
					LevelSelect.transform.position = new Vector3(LevelSelect.transform.position.x,LeftTop.transform.position.y, LevelSelect.transform.position.z);
				}
				if(LevelSelect.transform.position.y < RightBot.transform.position.y){
					LevelSelect.transform.position = new Vector3(LevelSelect.transform.position.x,RightBot.transform.position.y, LevelSelect.transform.position.z);
				}
			}
			
			LevelSelect.enabled = true;
			LevelSelectReturn.enabled = true;
			CurrentActive = LevelSelect;
		}
		if(toState == MenuState.CrucibleOptions){
			
			// Entering the crucible spends one token. With none left, the previous panel returns
			// and the go-to-shop popup opens.
			if(account.CrucibleTokens > 0){
				account.CrucibleTokens--;
				LevelSelect.enabled = true;
				CrucibleOptions.gameObject.SetActive(true);
				CrucibleOptions.enabled = true;
				LevelSelectReturn.enabled = false;
				CurrentActive = CrucibleOptions;
				
				// Picking restarts at the back slot with a budget of 30. The three current
				// selections are copied to the old fields before the picks replace them.
				crucibleCounter = 0;
				resources = 30;
				account.oldselectedVehicle = account.selectedVehicle;
				account.oldselectedVehicle2 = account.selectedVehicle2;
				account.oldselectedVehicle3 = account.selectedVehicle3;
				SetCrucible();
			}
			else{
				CurrentActive.enabled = true;
				OpenGoToShop();	
			}
		}
		if(toState == MenuState.ResetData){
			// The reset confirmation becomes the active panel, so the next switch hides it.
			ResetScreen.gameObject.SetActive(true);
			ResetScreen.enabled = true;
			CurrentActive = ResetScreen;
		}
	}
	
	dfSprite GetGroup(){
		// The vehicle with the highest carModifier across the three slots decides the tab. On a
		// tie, the earlier slot wins: back, then middle, then front.
		GameClasses.Vehicle groupVehicle = account.selectedVehicle.carModifier >= account.selectedVehicle2.carModifier ? account.selectedVehicle : account.selectedVehicle2;
		groupVehicle = groupVehicle.carModifier >= account.selectedVehicle3.carModifier ? groupVehicle : account.selectedVehicle3;
		
		if(groupVehicle.vehicleName != null){
			// Names are tested in the order Car, Pickup, Four, Bus, Truck, so a name containing
			// two of these gets the earlier group. A name with none of them, or a null name, gives
			// the first group.
			if(groupVehicle.vehicleName.Contains("Car")){
				return FirstGroup;
			}
			else if(groupVehicle.vehicleName.Contains("Pickup")){
				return SecondGroup;
			}
			else if(groupVehicle.vehicleName.Contains("Four")){
				return ThirdGroup;
			}
			else if(groupVehicle.vehicleName.Contains("Bus")){
				return FourthGroup;
			}
			else if(groupVehicle.vehicleName.Contains("Truck")){
				return FifthGroup;
			}
			else{
				return FirstGroup;	
			}
		}
		else{
			return FirstGroup;	
		}
	}
	
	void SetLevelSelectButtons(){
		// Every button under every world child sets itself up from the account's progress.
		// CheckLevelButtons then runs once over them all.
		foreach(Transform worldTransform in LevelSelect.transform){
			foreach(Transform levelChild in worldTransform.transform){
				LevelButton levelButton = levelChild.gameObject.GetComponent<LevelButton>();
				levelButton.setButton();
			}	
		}
		
		(FindObjectOfType(typeof(CheckLevelButtons)) as CheckLevelButtons).SetButtons();
		
	}
	
}
