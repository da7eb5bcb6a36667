/*
 * Shows one vehicle's card in the garage menu: its sprite, weapon and special names, icons,
 * tooltips, upgrade blocks, prices, and a lock overlay with a buy price. Update waits until an
 * Account exists and reports loaded, then fills the card once through SetCarUnit. SetCarUnit
 * fetches the vehicle data from the menu's GameClasses and calls the setter for each part. The
 * setters and SetPrices are public, so AdjustableItems can redraw a part after a change. Each
 * price is an upgrade cost times the vehicle's unlockPrice, shortened by getString and coloured by
 * getColor against the account's money.
 */
using UnityEngine;

public class Car : MonoBehaviour {
	
	/// <summary>
	/// Makes sure Update calls SetCarUnit only once.
	/// </summary>
	private bool updated = false;
	public GameClasses.vehicleTypes thisType;
	/// <summary>
	/// Not serialized, so it stays empty until SetCarUnit fetches it.
	/// </summary>
	[System.NonSerialized]
	public GameClasses.Vehicle thisVehicle;
	public Menu menu;
	public dfSprite vehicleSprite;
	public dfSprite WeaponIcon;
	public dfSprite SpecialIcon;
	public dfSprite WeaponUpgrades;
	public dfSprite SpecialUpgrades;
	public dfSprite ArmorUpgrades;
	public dfLabel WeaponUpgradePrice;
	public dfLabel SpecialUpgradePrice;
	public dfLabel ArmorUpgradePrice;
	public dfLabel WeaponName;
	public dfLabel SpecialName;

	public dfSprite Locked;
	public dfLabel WeaponTooltip;
	public dfLabel SpecialTooltip;
	private Account account;
	/// <summary>
	/// Price colours: CanBuy when the account's money covers a price, CantBuy when it does not or
	/// no account was found, and Max once a part is fully upgraded.
	/// </summary>
	public Color CantBuy = new Color();
	public Color CanBuy = new Color();
	public Color Max = new Color();
	public bool hasAdjustableLoadout = false;
	public AdjustableItems adjustableWeapons;
	public AdjustableItems adjustableSpecials;
	void Awake(){
		menu = FindObjectOfType(typeof(Menu)) as Menu ;
		account = FindObjectOfType(typeof(Account)) as Account;
		updated = false;
	}
	void Update(){
		
		// Account may not exist yet when Awake runs, so it is searched for again each frame until
		// it is found.
		if(account == null){
			account = FindObjectOfType(typeof(Account)) as Account;
		}else if(!updated && account.loaded){
			
			// Runs only after the account reports loaded.
			SetCarUnit();
			updated = true;
		}
	}
	
	public void SetCarUnit(){
		thisVehicle = menu.gameClasses.GetVehicle(thisType);
		thisVehicle.mySpecial = menu.gameClasses.GetSpecial(thisVehicle.specialType);
		thisVehicle.myGun = menu.gameClasses.GetGun(thisVehicle.gunType);
		
		// The sprite name ends with the armour upgrade count, so each armour level has its own
		// sprite; a spriteName of X with count 2 gives X2.
		vehicleSprite.SpriteName = thisVehicle.spriteName +thisVehicle.myUpgrades.armorUpgradeCount;
		
		string weapon = thisVehicle.gunType.ToString();
		char[] chars = weapon.ToCharArray();
		// Puts a space before the first capital letter after the first character, so MachineGun
		// becomes "Machine Gun". Only that first capital is split.
		for(int i = 1; i < chars.Length; i++){
            if(char.IsUpper(chars[i])){
                weapon = weapon.Insert(i," ");
                break;
            }
        }
		string special = thisVehicle.specialType.ToString();
		// EMP and UAVBot are left as they are, because splitting at their second character would
		// give "E MP" and "U AVBot".
		if(thisVehicle.specialType != GameClasses.specialTypes.EMP && thisVehicle.specialType != GameClasses.specialTypes.UAVBot){
		chars = special.ToCharArray();
			for(int i = 1; i < chars.Length; i++){
				if(char.IsUpper(chars[i])){
					special = special.Insert(i," ");
					break;
				}
			}
		}
		WeaponName.Text = weapon;
		SpecialName.Text = special;
		// Icon sprites use the plain enum names, without the inserted space.
		WeaponIcon.SpriteName = thisVehicle.gunType.ToString();
		SpecialIcon.SpriteName = thisVehicle.specialType.ToString();
		
		SetWeaponUpgrades();
		SetSpecialUpgrades();
		SetArmorUpgrades();
		SetPrices();
		SetTooltip();
		
		
		// This is the component's own flag. The upgrade counts below read the vehicle data's flag
		// of the same name instead.
		if(hasAdjustableLoadout){
			adjustableWeapons.SetDropDown();
			adjustableSpecials.SetDropDown();
		}else{
			adjustableWeapons.thisDropDown.enabled = false;
			adjustableSpecials.thisDropDown.enabled = false;
		}
		if(!thisVehicle.unlocked){
			// The buy button shows unlockPrice times 1000; an unlockPrice of 2.5 gives 2500, shown
			// as "2.5K".
			Locked.transform.FindChild("Buy").GetComponent<dfButton>().Text = getString(thisVehicle.myUpgrades.unlockPrice*1000f);
			Locked.enabled = true;
		}else{
			Locked.enabled = false;
		}
		
	}
	public void SetPrices(){
		// With an adjustable loadout, each gun and each special keeps its own upgrade count,
		// indexed by enum value. Without one, a single count covers the equipped item.
		int weaponUpgradeCount = (thisVehicle.myUpgrades.hasAdjustableLoadout)?thisVehicle.myUpgrades.AdjustableWeaponUpgradeCount[(int)thisVehicle.gunType]:thisVehicle.myUpgrades.weaponUpgradeCount;
		int specialUpgradeCount = (thisVehicle.myUpgrades.hasAdjustableLoadout)?thisVehicle.myUpgrades.AdjustableSpecialUpgradeCount[(int)thisVehicle.specialType]:thisVehicle.myUpgrades.specialUpgradeCount;
		if(weaponUpgradeCount < thisVehicle.myUpgrades.maxWeaponUpgrades){
			// The next upgrade's cost is read at index count-1 and scaled by unlockPrice. Only the
			// colour is set here; the part setters write the text.
			WeaponUpgradePrice.Color = getColor(thisVehicle.myGun.WeaponUpgradeCost[weaponUpgradeCount-1] * thisVehicle.myUpgrades.unlockPrice);
		}else{
			WeaponUpgradePrice.Color = Max;
		}
		
		if(specialUpgradeCount < thisVehicle.myUpgrades.maxSpecialUpgrades){
			SpecialUpgradePrice.Color = getColor(thisVehicle.mySpecial.SpecialUpgradeCost[specialUpgradeCount-1] * thisVehicle.myUpgrades.unlockPrice);
		}else{
			SpecialUpgradePrice.Color = Max;
		}
		if(thisVehicle.myUpgrades.armorUpgradeCount < thisVehicle.myUpgrades.maxArmorUpgrades){
			ArmorUpgradePrice.Color = getColor(menu.gameClasses.ArmorUpgradeCost[thisVehicle.myUpgrades.armorUpgradeCount - 1] * thisVehicle.myUpgrades.unlockPrice);
		}else{
			ArmorUpgradePrice.Color = Max;
		}
		if(!thisVehicle.unlocked ){
			Locked.transform.FindChild("Buy").GetComponent<dfButton>().TextColor = getColor(thisVehicle.myUpgrades.unlockPrice*1000f);
		}
	}
	public void SetWeaponUpgrades(){
		int weaponUpgradeCount = (thisVehicle.myUpgrades.hasAdjustableLoadout)?thisVehicle.myUpgrades.AdjustableWeaponUpgradeCount[(int)thisVehicle.gunType]:thisVehicle.myUpgrades.weaponUpgradeCount;
		// Blocks below the count get the empty icon and the rest get the full icon. The children
		// must be named Block0, Block1 and so on, up to the maximum.
		for(int i = 0 ; i < thisVehicle.myUpgrades.maxWeaponUpgrades; i++){
			if(weaponUpgradeCount > i){
				WeaponUpgrades.transform.FindChild("Block"+i).GetComponent<dfSprite>().SpriteName = "upgrade_empty_icon";
			}else{
				WeaponUpgrades.transform.FindChild("Block"+i).GetComponent<dfSprite>().SpriteName = "upgrade_full_icon";
			}
		}
		// At the maximum, the price label reads Max instead of a cost.
		if(weaponUpgradeCount ==  thisVehicle.myUpgrades.maxWeaponUpgrades){
			WeaponUpgradePrice.Text = "Max";
		}else{
			// A cost of 1200 with an unlockPrice of 1.5 gives 1800, shown as "1.8K".
			WeaponUpgradePrice.Text = getString(Mathf.Round(thisVehicle.myGun.WeaponUpgradeCost[weaponUpgradeCount-1] * thisVehicle.myUpgrades.unlockPrice));
		}
	}
	
	public void SetSpecialUpgrades(){
		int specialUpgradeCount = (thisVehicle.myUpgrades.hasAdjustableLoadout)?thisVehicle.myUpgrades.AdjustableSpecialUpgradeCount[(int)thisVehicle.specialType]:thisVehicle.myUpgrades.specialUpgradeCount;
		for(int i = 0 ; i < thisVehicle.myUpgrades.maxSpecialUpgrades; i++){
			if(specialUpgradeCount > i){
				SpecialUpgrades.transform.FindChild("Block"+i).GetComponent<dfSprite>().SpriteName = "upgrade_empty_icon";
			}else{
				SpecialUpgrades.transform.FindChild("Block"+i).GetComponent<dfSprite>().SpriteName = "upgrade_full_icon";
			}
		}
		if(specialUpgradeCount == thisVehicle.myUpgrades.maxSpecialUpgrades){
			SpecialUpgradePrice.Text = "Max";
		}else{
			SpecialUpgradePrice.Text = getString(Mathf.Round(thisVehicle.mySpecial.SpecialUpgradeCost[specialUpgradeCount-1] * thisVehicle.myUpgrades.unlockPrice));
		}
		
	}
	

	public void SetArmorUpgrades(){
		for(int i = 0 ; i < thisVehicle.myUpgrades.maxArmorUpgrades;i++){
			if(thisVehicle.myUpgrades.armorUpgradeCount > i ){
				ArmorUpgrades.transform.FindChild("Block"+i).GetComponent<dfSprite>().SpriteName = "upgrade_empty_icon";
			}else{
				ArmorUpgrades.transform.FindChild("Block"+i).GetComponent<dfSprite>().SpriteName = "upgrade_full_icon";
			}
		}
		if(thisVehicle.myUpgrades.armorUpgradeCount == thisVehicle.myUpgrades.maxArmorUpgrades){
			ArmorUpgradePrice.Text = "Max";
		}else{
			ArmorUpgradePrice.Text = getString(Mathf.Round(menu.gameClasses.ArmorUpgradeCost[thisVehicle.myUpgrades.armorUpgradeCount -1] * thisVehicle.myUpgrades.unlockPrice));
		}
		
		// Refreshes the vehicle sprite so it follows a changed armour count.
		vehicleSprite.SpriteName = thisVehicle.spriteName +thisVehicle.myUpgrades.armorUpgradeCount;
	}
	
	
	public void SetTooltip(){
		// Only the types listed here set text. Any other value leaves the previous tooltip in
		// place.
		if(thisVehicle.gunType == GameClasses.gunTypes.MachineGun){
			WeaponTooltip.Text = "A fast \n shooting weapon";
		}else if(thisVehicle.gunType == GameClasses.gunTypes.GrenadeLauncher){
			WeaponTooltip.Text = "Throws grenades \n with splash damage \n when detonated";
		}else if(thisVehicle.gunType == GameClasses.gunTypes.Laser){
			WeaponTooltip.Text = "A continuous laser";
		}else if(thisVehicle.gunType == GameClasses.gunTypes.RocketLauncher){
			WeaponTooltip.Text = "Throws grenades \n with splash damage \n when detonated";
		}else if(thisVehicle.gunType == GameClasses.gunTypes.RailGun){
			WeaponTooltip.Text = "Fires a beam that \n goes through \n anything";
		}
		
		if(thisVehicle.specialType == GameClasses.specialTypes.EMP){
			SpecialTooltip.Text = "A shockblast that \n disables all enemy \n weapons \n and powers";
		}else if(thisVehicle.specialType == GameClasses.specialTypes.AirSupport){
			SpecialTooltip.Text = "Fires a barrage \n of rockets on the \n playing field";
		
		}else if(thisVehicle.specialType == GameClasses.specialTypes.Healing){
			SpecialTooltip.Text = "Heals friendly \n characters";
		
		}else if(thisVehicle.specialType == GameClasses.specialTypes.HomingMissile){
			SpecialTooltip.Text = "Automatically shoots \n an enemy-finding \n missile";
		}else if(thisVehicle.specialType == GameClasses.specialTypes.Shield){
			SpecialTooltip.Text = "A barrier that \n absorbs damage";
		}else if(thisVehicle.specialType == GameClasses.specialTypes.UAVBot){
			SpecialTooltip.Text = "Spawns a friendly \n bot that fires \n at enemies";
		}else if(thisVehicle.specialType == GameClasses.specialTypes.StopTime){
			SpecialTooltip.Text = "Slows down time \n for all enemies";
		}
	}
	
	/// <summary>
	/// Shortens the price to one decimal with B, M or K when it is above a billion, a million or a
	/// thousand. 3,460,000 gives Round(34.6)/10 = 3.5, shown as "3.5M"; exactly 1000 is not above
	/// the limit and prints as "1000".
	/// </summary>
	public string getString(float price){
		if(price > 1000000000){
			return (Mathf.Round(price/1000000000f*10f)/10f).ToString() + 'B';	
		}else if(price > 1000000){
			return (Mathf.Round(price/1000000f*10f)/10f).ToString() + 'M';	
		}else if(price > 1000){
			return (Mathf.Round(price/1000f*10f)/10f).ToString() + 'K';	
		}
		return price.ToString();
	}
	/// <summary>
	/// With no account, every price counts as unaffordable. Otherwise the price, cut down to a
	/// long, must not be more than the money.
	/// </summary>
	public Color getColor(float price){
		if(account == null){
			return CantBuy;
		}
		if(account.Money - (long)price >= 0){
			return CanBuy;	
		}
		return CantBuy;
	}
	
}
