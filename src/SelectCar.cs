/*
 * Handles one of three vehicle slots in a menu built from dfSprite and dfLabel controls. A click
 * equips the account's limbo-selected vehicle into this slot, if the slot is Back or its vehicle2
 * or vehicle3 unlock flag is set. SetCar then redraws the slot from the account. A locked Middle
 * or Front slot shows only the lock sprite. Otherwise the slot shows the vehicle's weapon and
 * special icons and a vehicle sprite chosen by armor upgrade count.
 */
using UnityEngine;

public class SelectCar : MonoBehaviour {
	public enum SlotType { Back, Middle, Front };
	public SlotType slotType = SlotType.Back;
	
	public dfSprite vehicleSprite;
	public dfSprite myWeaponIcon;
	public dfSprite mySpecialIcon;
	public dfSprite myArmorIcon;
	public dfLabel weaponUpgradeAmount;
	public dfLabel specialUpgradeAmount;
	public dfLabel armorUpgradeAmount;
	
	public GameClasses.Vehicle myVehicle;
	
	public dfSprite locked;

	public Menu menu;
	
	// Use this for initialization
	void Start () {
		menu = FindObjectOfType(typeof(Menu)) as Menu;
	}
	

	
	public void OnMouseDown(dfControl control, dfMouseEventArgs mouseEvent)
	{
		// Nothing is equipped until a vehicle has been chosen into the account's limbo selection.
		if(menu.account.limboSelectedVehicle == null)
			return;
		
		//equip selected car
		if(slotType == SlotType.Back || (slotType == SlotType.Middle && menu.account.vehicle2Unlocked) || (slotType == SlotType.Front && menu.account.vehicle3Unlocked))
		{
			menu.equipCar(slotType);
			
			SetCar();
		}
	}
	
	
	public void resetCar()
	{
		vehicleSprite.gameObject.SetActive(false);
	}
	
	public void SetCar()
	{
		// The vehicle sprite is hidden first, so a locked slot, which returns early, leaves it
		// off.
		vehicleSprite.gameObject.SetActive(false);

		switch(slotType)
		{
		case SlotType.Back:
			myVehicle = menu.account.selectedVehicle;
			
			myWeaponIcon.gameObject.SetActive(true);
			mySpecialIcon.gameObject.SetActive(true);
			// Icon sprite names are the enum names of the vehicle's gun and special types.
			myWeaponIcon.SpriteName = menu.account.selectedVehicle.gunType.ToString();
			mySpecialIcon.SpriteName = menu.account.selectedVehicle.specialType.ToString();
			break;
		case SlotType.Middle:
			if(!menu.account.vehicle2Unlocked)
			{
				locked.gameObject.SetActive(true);
				return;
			}
			myVehicle = menu.account.selectedVehicle2;
			
			locked.gameObject.SetActive(false);
			myWeaponIcon.gameObject.SetActive(true);
			mySpecialIcon.gameObject.SetActive(true);
			myWeaponIcon.SpriteName = menu.account.selectedVehicle2.gunType.ToString();
			mySpecialIcon.SpriteName = menu.account.selectedVehicle2.specialType.ToString();
			break;
		case SlotType.Front:
			if(!menu.account.vehicle3Unlocked)
			{
				locked.gameObject.SetActive(true);
				return;
			}
			myVehicle = menu.account.selectedVehicle3;
			
			locked.gameObject.SetActive(false);
			myWeaponIcon.gameObject.SetActive(true);
			mySpecialIcon.gameObject.SetActive(true);
			myWeaponIcon.SpriteName = menu.account.selectedVehicle3.gunType.ToString();
			mySpecialIcon.SpriteName = menu.account.selectedVehicle3.specialType.ToString();
			break;
		default:
			break;
		}


		vehicleSprite.gameObject.SetActive(true);
		
		// The base sprite name gets the armor upgrade count appended, so a spriteName of car with
		// 2 armor upgrades gives car2.
		vehicleSprite.SpriteName = myVehicle.spriteName + myVehicle.myUpgrades.armorUpgradeCount;

	}

}
