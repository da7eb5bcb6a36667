/*
 * Routes a button click to Menu. Clicks that change state or start play wait 0.1 seconds, then run
 * SwitchState and DoFunction in that order. Other functions run at once against the Car above the
 * button.
 */
using UnityEngine;
using System.Collections;

public class MenuButton : MonoBehaviour {

	public Menu.MenuState GoToWhenClicked;
	
	public Menu.ButtonFunction myFunction;
	
	public Menu mainMenu;
	
	void Awake(){
		// The menu is looked up only when no reference was assigned.
		if(mainMenu == null){
			 mainMenu = FindObjectOfType(typeof(Menu)) as Menu;
		}
	}
	
	IEnumerator Wait() {
        yield return new WaitForSeconds(0.1f);
		if(GoToWhenClicked != Menu.MenuState.None){
			mainMenu.SwitchState(GoToWhenClicked);
		}
		if(myFunction != Menu.ButtonFunction.None){
			mainMenu.DoFunction(myFunction);
		}
    }
	
	public void OnMouseDown(dfControl control, dfMouseEventArgs mouseEvent)
	{
		if(GoToWhenClicked != Menu.MenuState.None || myFunction == Menu.ButtonFunction.PlayGame){
			StartCoroutine(Wait());	
		}
		else{
			
			// EquipCar reads the Car on the parent; upgrades and purchases read it on the
			// grandparent. DoFunction then acts only for Reset, Deselect and MoreGames.
			if(myFunction == Menu.ButtonFunction.EquipCar){
				mainMenu.SetLimboCar(transform.parent.GetComponent<Car>().thisVehicle);
			}
			if(myFunction == Menu.ButtonFunction.UpgradeWeapon){
				mainMenu.UpgradeWeapon(transform.parent.parent.GetComponent<Car>());
			}
			if(myFunction == Menu.ButtonFunction.UpgradeSpecial){
				mainMenu.UpgradeSpecial(transform.parent.parent.GetComponent<Car>());
			}
			if(myFunction == Menu.ButtonFunction.UpgradeArmor){
				mainMenu.UpgradeArmor(transform.parent.parent.GetComponent<Car>());
			}
			if(myFunction == Menu.ButtonFunction.BuyCar){
				mainMenu.UnlockVehicle(transform.parent.parent.GetComponent<Car>());
			}
			
			if(myFunction != Menu.ButtonFunction.None){
				mainMenu.DoFunction(myFunction);
			}	
		}
	}

}
