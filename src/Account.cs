/*
 * Keeps the player's progress on an object that survives scene loads, and stores it in
 * PlayerPrefs: money, tokens, world and level position, per-level stars and high scores, three
 * selected vehicles and their unlock flags. Awake finds GameClasses, then either loads saved data
 * or resets on a first run, then grants daily tokens once per calendar day number. A level's
 * reward passes through giveScore and is added to Money only on the next scene load, then saved
 * after a short delay. SaveContent sets the "FirstTime" key, which switches LoadContent from
 * resetting to reading the saved keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class Account : MonoBehaviour {

    /// <summary>
    /// SaveContent and LoadContent index this as 5 worlds of 25 levels each, so it must hold at
    /// least that many entries or both throw.
    /// </summary>
    public List<World> WorldList = new List<World>();

	public long Money;

	public int Diamonds;

    public int CrucibleTokens;

	public int currentWorld;

	public int currentLevel;

	public int WorldToPlay;

	public int LevelToPlay;

	public int CrucibleLevel;


	public GameClasses Classes;

    public GameClasses.Vehicle limboSelectedVehicle;
	public GameClasses.Vehicle selectedVehicle;

    public GameClasses.Vehicle selectedVehicle2;

    public GameClasses.Vehicle selectedVehicle3;

    public GameClasses.Vehicle oldselectedVehicle;

    public GameClasses.Vehicle oldselectedVehicle2;

    public GameClasses.Vehicle oldselectedVehicle3;

    public bool loaded;
    public long videoMoney=1000;

    /// <summary>
    /// Pending reward from giveScore; OnLevelWasLoaded folds it into Money and zeroes it so it is
    /// counted once.
    /// </summary>
    private long moneyEarned;

    public bool vehicle2Unlocked;

    public bool vehicle3Unlocked;

    public long highestCarPrice;

    [System.Serializable]
    public class World {
        public List<LevelScore> levelList = new List<LevelScore>();
    }

    [System.Serializable]
    public class LevelScore {
        public int highScore;
        public int stars;
    }

	/// <summary>
	/// Classes must be found before LoadContent, because both the load and the Reset path read and
	/// write through it.
	/// </summary>
	void Awake () {
		DontDestroyOnLoad (gameObject);
        Classes = FindObjectOfType(typeof(GameClasses)) as GameClasses;
        LoadContent();
	    // GetInt returns 0 for a missing key and DayOfYear is 1 to 366, so a first run always
	    // grants; a last spin on day 45 and a launch on day 46 grants again.
	    if(PlayerPrefs.GetInt("LastDayOfSpin") != System.DateTime.Now.DayOfYear)
        {
            PlayerPrefs.SetInt("LastDayOfSpin", System.DateTime.Now.DayOfYear);
            GetTokens();
        }
        
	}

	/// <summary>
	/// Tops up rather than adds: 1 token becomes 3, while 5 stays 5. It needs a Menu in the scene
	/// for the reward popup and cash refresh.
	/// </summary>
	void GetTokens()
	{
        if (CrucibleTokens < 3)
        {
            CrucibleTokens = 3;
        }
		PlayerPrefs.SetInt ("LastDayOfSpin", System.DateTime.Now.DayOfYear);
		(FindObjectOfType (typeof(Menu)) as Menu).OpenDailyReward ();
		(FindObjectOfType (typeof(Menu)) as Menu).RefreshCash ();	
	}

	void OnApplicationQuit (){
		SaveContent ();
		
	}

	/// <summary>
	/// Classes is looked up again so it refers to a GameClasses found in the newly loaded scene.
	/// </summary>
	void OnLevelWasLoaded(int level){
        Classes = FindObjectOfType(typeof(GameClasses)) as GameClasses;
        if (moneyEarned > 0) {
            Money += moneyEarned;
            moneyEarned = 0;
            // SwitchState runs 0.05 seconds later through Invoke, and it looks up the Menu in the
            // loaded scene to show an ad and then save.
            Invoke("SwitchState", 0.05f);
        }

		
	}

	void SwitchState()
	{
        (FindObjectOfType(typeof(Menu)) as Menu).ShowAd();
		SaveContent ();
	}

    /// <summary>
    /// Overwrites rather than accumulates: calls with 100 and then 50 before a scene load leave 50
    /// pending.
    /// </summary>
    public void giveScore(long _moneyEarned)
    {
        moneyEarned = _moneyEarned;


    }
	/// <summary>
	/// Writes every value that LoadContent reads back, including FirstTime = 1, which tells the
	/// next launch that saved keys exist.
	/// </summary>
	public void SaveContent(){
		PlayerPrefs.SetString ("Money", Money.ToString ());
        PlayerPrefs.SetString("CrucibleTokens", CrucibleTokens.ToString());
        saveLevel ();
        Classes.SaveContent();
        PlayerPrefs.SetInt("FirstTime", 1);

        // One key per level. For example, world 2, level 7 with 3 stars and a score of 1200 is
        // stored under "2,7" as "3,1200".
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 25; j++)
            {
                string stringToSave = WorldList[i].levelList[j].stars + "," + WorldList[i].levelList[j].highScore.ToString();
                PlayerPrefs.SetString(i.ToString() + "," + j.ToString(), stringToSave);
            }
        }
        // Vehicles are saved as the integer of their type from Classes.GetVehicleType, and
        // LoadContent casts that integer back to look them up.
        PlayerPrefs.SetInt("SelectedVehicle", (int)Classes.GetVehicleType(selectedVehicle));
        PlayerPrefs.SetInt("SelectedVehicle2", (int)Classes.GetVehicleType(selectedVehicle2));
        PlayerPrefs.SetInt("SelectedVehicle3", (int)Classes.GetVehicleType(selectedVehicle3));
        PlayerPrefs.SetInt("vehicle2Unlocked", vehicle2Unlocked ? 1 : 0);
        PlayerPrefs.SetInt("vehicle3Unlocked", vehicle3Unlocked ? 1 : 0);
        PlayerPrefs.SetString("highestCarPrice", this.highestCarPrice.ToString());

	}


    /// <summary>
    /// Runs only from Awake, and always ends with loaded set to true, whichever branch it takes.
    /// </summary>
    void LoadContent (){
        if (PlayerPrefs.GetInt("FirstTime") == 1)
        {
            // Money and tokens are stored as strings so a long fits; parsing assumes SaveContent
            // has written these keys, which FirstTime = 1 implies.
            Money = long.Parse(PlayerPrefs.GetString("Money"));
            CrucibleTokens = int.Parse(PlayerPrefs.GetString("CrucibleTokens"));
            currentWorld = PlayerPrefs.GetInt("World");
            currentLevel = PlayerPrefs.GetInt("Level");
            Classes.LoadContent();
            GameClasses.vehicleTypes vt = (GameClasses.vehicleTypes)PlayerPrefs.GetInt("SelectedVehicle");
            selectedVehicle = Classes.GetVehicle(vt);
            GameClasses.vehicleTypes vt2 = (GameClasses.vehicleTypes)PlayerPrefs.GetInt("SelectedVehicle2");
            selectedVehicle2 = Classes.GetVehicle(vt2);
            GameClasses.vehicleTypes vt3 = (GameClasses.vehicleTypes)PlayerPrefs.GetInt("SelectedVehicle3");
            selectedVehicle3 = Classes.GetVehicle(vt3);
            vehicle2Unlocked = PlayerPrefs.GetInt("vehicle2Unlocked") == 1 ? true : false;
            vehicle3Unlocked = PlayerPrefs.GetInt("vehicle3Unlocked") == 1 ? true : false;

            for (int i = 0; i < 5; i++)
            {

                for (int j = 0; j < 25; j++)
                {
                    // Reverses the "stars,highScore" format written by SaveContent; field 0 is the
                    // stars and field 1 is the high score.
                    string savedLevel = PlayerPrefs.GetString(i.ToString() + "," + j.ToString());
                    string[] fields = savedLevel.Split(',');
                    WorldList[i].levelList[j].stars = int.Parse(fields[0]);
                    WorldList[i].levelList[j].highScore = int.Parse(fields[1]);


                }
            }
            highestCarPrice = long.Parse(PlayerPrefs.GetString("highestCarPrice"));

        }
        else
        {
            // On a first run the player gets 3 tokens, and Reset then saves, which sets FirstTime.
            CrucibleTokens = 3;
            Reset();
        }
		loaded = true;


	}

	public void saveLevel (){
		PlayerPrefs.SetInt ("World", currentWorld);
		PlayerPrefs.SetInt ("Level", currentLevel);
	}

	/// <summary>
	/// Updates the cash display and saves right away, so the coins survive even without a clean
	/// quit.
	/// </summary>
	public void GiveMoney(long amount){

		Money += amount;

		
		(FindObjectOfType (typeof(Menu)) as Menu).RefreshCash ();
		SaveContent ();
		
	}

	/// <summary>
	/// Like GiveMoney, it refreshes the Menu display and saves immediately.
	/// </summary>
	public void GiveKeys(int amount){

		CrucibleTokens += 3;

		
		(FindObjectOfType (typeof(Menu)) as Menu).RefreshCash ();
		SaveContent ();
		
	}

	/// <summary>
	/// Restores every vehicle to upgrade level 1 and leaves only Car unlocked. It then saves and
	/// rebuilds the menu, so it needs both Classes and a Menu in the scene.
	/// </summary>
	public void Reset(){
            Money = 0;
            currentWorld = 0;
            currentLevel = 0;
            // Scaled from the Car's unlock price, so an unlockPrice of 2.5 gives 2500.
            highestCarPrice = (long)(Classes.Car.myUpgrades.unlockPrice * 1000f);
            Classes.Car.myUpgrades.weaponUpgradeCount = 1; Classes.Car.myUpgrades.specialUpgradeCount = 1; Classes.Car.myUpgrades.armorUpgradeCount = 1; Classes.Car.unlocked = true;
            Classes.Car2.myUpgrades.weaponUpgradeCount = 1; Classes.Car2.myUpgrades.specialUpgradeCount = 1; Classes.Car2.myUpgrades.armorUpgradeCount = 1; Classes.Car2.unlocked = false;
            Classes.Car3.myUpgrades.weaponUpgradeCount = 1; Classes.Car3.myUpgrades.specialUpgradeCount = 1; Classes.Car3.myUpgrades.armorUpgradeCount = 1; Classes.Car3.unlocked = false; ;
            Classes.Pickup.myUpgrades.weaponUpgradeCount = 1; Classes.Pickup.myUpgrades.specialUpgradeCount = 1; Classes.Pickup.myUpgrades.armorUpgradeCount = 1; Classes.Pickup.unlocked = false;
            Classes.Pickup2.myUpgrades.weaponUpgradeCount = 1; Classes.Pickup2.myUpgrades.specialUpgradeCount = 1; Classes.Pickup2.myUpgrades.armorUpgradeCount = 1; Classes.Pickup2.unlocked = false;
            Classes.Pickup3.myUpgrades.weaponUpgradeCount = 1; Classes.Pickup3.myUpgrades.specialUpgradeCount = 1; Classes.Pickup3.myUpgrades.armorUpgradeCount = 1; Classes.Pickup3.unlocked = false;
            Classes.Fourbyfour.myUpgrades.weaponUpgradeCount = 1; Classes.Fourbyfour.myUpgrades.specialUpgradeCount = 1; Classes.Fourbyfour.myUpgrades.armorUpgradeCount = 1; Classes.Fourbyfour.unlocked = false;
            Classes.Fourbyfour2.myUpgrades.weaponUpgradeCount = 1; Classes.Fourbyfour2.myUpgrades.specialUpgradeCount = 1; Classes.Fourbyfour2.myUpgrades.armorUpgradeCount = 1; Classes.Fourbyfour2.unlocked = false;
            Classes.Fourbyfour3.myUpgrades.weaponUpgradeCount = 1; Classes.Fourbyfour3.myUpgrades.specialUpgradeCount = 1; Classes.Fourbyfour3.myUpgrades.armorUpgradeCount = 1; Classes.Fourbyfour3.unlocked = false;
            Classes.Schoolbus.myUpgrades.weaponUpgradeCount = 1; Classes.Schoolbus.myUpgrades.specialUpgradeCount = 1; Classes.Schoolbus.myUpgrades.armorUpgradeCount = 1; Classes.Schoolbus.unlocked = false;
            Classes.Schoolbus2.myUpgrades.weaponUpgradeCount = 1; Classes.Schoolbus2.myUpgrades.specialUpgradeCount = 1; Classes.Schoolbus2.myUpgrades.armorUpgradeCount = 1; Classes.Schoolbus2.unlocked = false;
            Classes.Schoolbus3.myUpgrades.weaponUpgradeCount = 1; Classes.Schoolbus3.myUpgrades.specialUpgradeCount = 1; Classes.Schoolbus3.myUpgrades.armorUpgradeCount = 1; Classes.Schoolbus3.unlocked = false;
            // The trucks also get fixed weapon and special types, with 5 weapon slots and 7
            // special slots; each truck starts with exactly one weapon and one special unlocked.
            Classes.Truck.myUpgrades.weaponUpgradeCount = 1; Classes.Truck.myUpgrades.specialUpgradeCount = 1; Classes.Truck.myUpgrades.armorUpgradeCount = 1; Classes.Truck.unlocked = false;Classes.Truck.gunType = GameClasses.gunTypes.RailGun; Classes.Truck.specialType = GameClasses.specialTypes.StopTime; Classes.Truck.myUpgrades.AdjustableWeaponUpgradeCount = new List<int>() { 1, 1, 1, 1, 1 }; Classes.Truck.myUpgrades.AdjustableSpecialUpgradeCount = new List<int>() { 1, 1, 1, 1, 1, 1, 1 }; Classes.Truck.myUpgrades.UnlockedWeapons = new List<bool>() { false, false, false, true, false }; Classes.Truck.myUpgrades.UnlockedSpecials = new List<bool>() { false,true,false,false,false,false,false};
            Classes.Truck2.myUpgrades.weaponUpgradeCount = 1; Classes.Truck2.myUpgrades.specialUpgradeCount = 1; Classes.Truck2.myUpgrades.armorUpgradeCount = 1; Classes.Truck2.unlocked = false;Classes.Truck2.gunType = GameClasses.gunTypes.RocketLauncher; Classes.Truck2.specialType = GameClasses.specialTypes.Healing; Classes.Truck2.myUpgrades.AdjustableWeaponUpgradeCount = new List<int>() { 1, 1, 1, 1, 1 }; Classes.Truck2.myUpgrades.AdjustableSpecialUpgradeCount = new List<int>() { 1, 1, 1, 1, 1, 1, 1 }; Classes.Truck2.myUpgrades.UnlockedWeapons = new List<bool>() { false, true, false, false, false }; Classes.Truck2.myUpgrades.UnlockedSpecials = new List<bool>() { false, false, false, false, false, true, false };
            Classes.Truck3.myUpgrades.weaponUpgradeCount = 1; Classes.Truck3.myUpgrades.specialUpgradeCount = 1; Classes.Truck3.myUpgrades.armorUpgradeCount = 1; Classes.Truck3.unlocked = false;Classes.Truck3.gunType = GameClasses.gunTypes.Laser; Classes.Truck3.specialType = GameClasses.specialTypes.UAVBot; Classes.Truck3.myUpgrades.AdjustableWeaponUpgradeCount = new List<int>() { 1, 1, 1, 1, 1 }; Classes.Truck3.myUpgrades.AdjustableSpecialUpgradeCount = new List<int>() { 1, 1, 1, 1, 1, 1, 1 }; Classes.Truck3.myUpgrades.UnlockedWeapons = new List<bool>() { false, false, false, false, true }; Classes.Truck3.myUpgrades.UnlockedSpecials = new List<bool>() { false, false, false, false, false, false, true };
            // Car becomes the main selection, and slots 2 and 3 get new blank Vehicle objects
            // rather than null.
            selectedVehicle = Classes.Car;
            selectedVehicle2 = new GameClasses.Vehicle();
            selectedVehicle3 = new GameClasses.Vehicle();
            vehicle2Unlocked = false;
            vehicle3Unlocked = false;
		
		// Saving here also writes FirstTime = 1, so the next launch loads these defaults instead
		// of resetting again.
		SaveContent ();
		(FindObjectOfType (typeof(Menu)) as Menu).SetMenu ();
		
	}

}
