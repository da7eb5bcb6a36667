/*
 * Drives a dropdown that lets a car pick its weapon or, when WeaponMenu is false, its special.
 * SetDropDown fills the entries, puts each locked entry's unlock price in parentheses before its
 * name, and selects the type now equipped. AdjustWeapon and AdjustSpecial act on the selection. An
 * unlocked entry is equipped at once. A locked one is bought from the account if the money covers
 * its price, then equipped and marked unlocked. Otherwise the selection goes back to the equipped
 * type and the shop prompt opens.
 */
using UnityEngine;

public class AdjustableItems : MonoBehaviour {
	public Car myCar;
	
	public dfDropdown thisDropDown;
	public bool WeaponMenu = false;
	public void SetDropDown(){
		thisDropDown.enabled = true;
		if(WeaponMenu){
			for(int i = 0 ; i < 5 ; i++){
				string name = string.Empty;
				if(!myCar.thisVehicle.myUpgrades.UnlockedWeapons[i]){
					// The unlock price is this gun's third upgrade cost times the vehicle's
					// unlockPrice, rounded and shortened by Car.getString; a price of 2500 shows
					// as "(2.5K)".
					name = "(" + myCar.getString(Mathf.Round(myCar.menu.gameClasses.GetGun((GameClasses.gunTypes)i).WeaponUpgradeCost[2]* myCar.thisVehicle.myUpgrades.unlockPrice)) + ")";
				}
				thisDropDown.Items[i] = name + ((GameClasses.gunTypes)i).ToString();
			}
			// Dropdown indices match the enum values, so the equipped gun's value selects its own
			// entry.
			thisDropDown.SelectedIndex = (int)myCar.thisVehicle.gunType;
		}else{
			for(int i = 0 ; i < 7; i++){
				string name = string.Empty;
				if(!myCar.thisVehicle.myUpgrades.UnlockedSpecials[i]){
					name = "(" + myCar.getString(Mathf.Round(myCar.menu.gameClasses.GetSpecial((GameClasses.specialTypes)i).SpecialUpgradeCost[2]* myCar.thisVehicle.myUpgrades.unlockPrice)) + ")";
				}
				thisDropDown.Items[i] = name + ((GameClasses.specialTypes)i).ToString();
				
			}
			thisDropDown.SelectedIndex = (int)myCar.thisVehicle.specialType;
		}
	}
	
	public void EquipWeapon(){
		// Setting the type alone does not change the gun, so myGun is looked up again and the
		// upgrade blocks and price are redrawn.
		myCar.thisVehicle.gunType = (GameClasses.gunTypes)thisDropDown.SelectedIndex;
		myCar.thisVehicle.myGun = myCar.menu.gameClasses.GetGun(myCar.thisVehicle.gunType);
		myCar.SetWeaponUpgrades();
	}
	public void EquipSpecial(){
		myCar.thisVehicle.specialType = (GameClasses.specialTypes)thisDropDown.SelectedIndex;
		myCar.thisVehicle.mySpecial = myCar.menu.gameClasses.GetSpecial(myCar.thisVehicle.specialType);
		myCar.SetSpecialUpgrades();
	}
	
	public void AdjustWeapon(){
		
		if(!myCar.thisVehicle.myUpgrades.UnlockedWeapons[thisDropDown.SelectedIndex]){
			// This is the same price the dropdown label shows. The difference check stops Money
			// from going below zero: 3000 against a price of 2500 buys the gun and leaves 500.
			if(myCar.menu.account.Money - (long)Mathf.Round(myCar.menu.gameClasses.GetGun((GameClasses.gunTypes)thisDropDown.SelectedIndex).WeaponUpgradeCost[2]* myCar.thisVehicle.myUpgrades.unlockPrice) >= 0){
				myCar.menu.account.Money -= (long)Mathf.Round(myCar.menu.gameClasses.GetGun((GameClasses.gunTypes)thisDropDown.SelectedIndex).WeaponUpgradeCost[2]* myCar.thisVehicle.myUpgrades.unlockPrice);
				EquipWeapon();
				myCar.menu.RefreshCash();
				// Once the item is bought, its label loses the price prefix.
				thisDropDown.Items[thisDropDown.SelectedIndex] = ((GameClasses.gunTypes)thisDropDown.SelectedIndex).ToString();
				myCar.thisVehicle.myUpgrades.UnlockedWeapons[thisDropDown.SelectedIndex] = true;
			}else{
				// Setting the selection back keeps the dropdown on the gun that is still equipped.
				thisDropDown.SelectedIndex = (int)myCar.thisVehicle.gunType;
				myCar.menu.OpenGoToShop();
			}
		}else if(myCar.thisVehicle.myUpgrades.UnlockedWeapons[thisDropDown.SelectedIndex]){
			EquipWeapon();
		}else{
				thisDropDown.SelectedIndex = (int)myCar.thisVehicle.gunType;
		}
	}
	
	public void AdjustSpecial(){
		if(!myCar.thisVehicle.myUpgrades.UnlockedSpecials[thisDropDown.SelectedIndex]){
				if(myCar.menu.account.Money - (long)Mathf.Round(myCar.menu.gameClasses.GetSpecial((GameClasses.specialTypes)thisDropDown.SelectedIndex).SpecialUpgradeCost[2]* myCar.thisVehicle.myUpgrades.unlockPrice) >= 0){
					myCar.menu.account.Money -= (long)Mathf.Round(myCar.menu.gameClasses.GetSpecial((GameClasses.specialTypes)thisDropDown.SelectedIndex).SpecialUpgradeCost[2]* myCar.thisVehicle.myUpgrades.unlockPrice);
					EquipSpecial();
					myCar.menu.RefreshCash();
					thisDropDown.Items[thisDropDown.SelectedIndex] = ((GameClasses.specialTypes)thisDropDown.SelectedIndex).ToString();
					myCar.thisVehicle.myUpgrades.UnlockedSpecials[thisDropDown.SelectedIndex] = true;
				}else{
				thisDropDown.SelectedIndex = (int)myCar.thisVehicle.specialType;
				myCar.menu.OpenGoToShop();
				}
		}else if(myCar.thisVehicle.myUpgrades.UnlockedSpecials[thisDropDown.SelectedIndex]){
			EquipSpecial();
		}else{
				thisDropDown.SelectedIndex = (int)myCar.thisVehicle.specialType;
		}
	}
}
