using UnityEngine;
using System.Collections.Generic;
using System;

public class MainGUI : MonoBehaviour {

	//Game GUI Texts (score and coins)
	public TextMesh coinAmmount;
	public TextMesh distanceAmmount;
	//Revive popup when choosing from shop and when picked up in game
	public Transform reviveShop;
	public Transform revivePickup;

	//All the powerup icons
	public List<Transform> powerupIcons;
	//powerup animation related
	public float powerupMovement;
	public float powerupMovementTime;
	public float spaceBetween;
	//all powerups that are activated
	private List<Transform> activePowerups = new List<Transform>();
	//all powerups that are currently displayed
	private List<Transform> powerupsInView = new List<Transform>();
	private Vector2 powerupInactivePos;

	//Revive powerup activator
	public Transform revive;

	public void Setup(bool[] PowerupsToActivate){
		//Set GUI texts
		coinAmmount.text = "0000";
		distanceAmmount.text = "00000";
		
		//save position where all the icons are in inactive state
		powerupInactivePos = powerupIcons[0].position;
		
		//all icons that should be activated are stored in list
		for(int i = 0; i < PowerupsToActivate.Length; i++){
			if(PowerupsToActivate[i]){
				activePowerups.Add(powerupIcons[i]);
			}
		}
		
		//show the revive notification if a revive is available, and activate power up notifications on screen
		if(SaveManager.revive > 0){
			reviveShop.gameObject.SetActive(true);
		}
		RepositionPowerups();
		ShowPowerups();
	}

	public void Reset(){
		//reset GUI texts
		coinAmmount.text = "0000";
		distanceAmmount.text = "00000";
		
		//move all powerups to their original location and clear the lists
		foreach(Transform trans in activePowerups){
			trans.position = powerupInactivePos;
		}
		activePowerups.Clear();
		powerupsInView.Clear();
	}
	
	public void AddPowerupButton(string name){
		//check if powerup exists, or if it's already in progress
		if(!powerupIcons.Find(x => x.name == name) || powerupsInView.Find(x => x.name == name)){
			return;
		}
		//add the powerup to activated list, activate the object, and show it
		Transform newPowerup = powerupIcons.Find(x => x.name == name);
		newPowerup.gameObject.SetActive(true);
		activePowerups.Add(newPowerup);
		RepositionPowerups();
		ShowPowerups();
	}

	public void DisablePowerupButton(string name){
		//find powerup in list and deactivate
		Transform powerup = activePowerups.Find(x=> x.name == name);
		powerup.gameObject.SetActive(false);
		powerup.transform.position = powerupInactivePos;
		//and remove it from list
		activePowerups.Remove(powerup);
		powerupsInView.Remove(powerup);
		RepositionPowerups();
	}
	
	public void ShowRevive(bool fromShop){
		//Check if this is from the shop purchase, or from in game pickup
		if(fromShop){
			reviveShop.gameObject.SetActive(false);
		}else{
			revivePickup.gameObject.SetActive(false);
		}
		//start animation
		revive.position = new Vector2(0, powerupInactivePos.y);
		revive.gameObject.SetActive(true);
		StartCoroutine(FunctionLibrary.MoveElementBy(revive, new Vector2(0, powerupMovement), powerupMovementTime));
	}
	
	public void HideRevive(){
		revive.gameObject.SetActive(false);
	}
	
	public void UpdateDistance(int newDist){
		//fill in leading spaces with 0
		string newDistanceString = string.Empty;
		// Pads to five digits: 42 becomes 00042. Numbers of five or more digits show unpadded.
		for(int i = 0; i < 5 - newDist.ToString().Length; i++){
			newDistanceString += "0";
		}
		newDistanceString += newDist.ToString();
		//and update text
		distanceAmmount.text = newDistanceString;
	}
	
	public void UpdateCoins(int newAmmount){
		//fill in leading spaces with 0
		string newCoinString = string.Empty;
		// Pads to four digits: 7 becomes 0007, and 12345 shows as is.
		for(int i = 0; i < 4 - newAmmount.ToString().Length; i++){
			newCoinString += "0";
		}
		newCoinString += newAmmount.ToString();
		//and update text
		coinAmmount.text = newCoinString;
	}
	
	public void RevivePickedUp(){
		revivePickup.gameObject.SetActive(true);
	}
	/// <summary>
	/// Lays active icons out from the resting x, spaceBetween apart. List order sets the slot
	/// order.
	/// </summary>
	private void RepositionPowerups(){
		float xPos = powerupInactivePos.x;
		foreach(Transform trans in activePowerups){
			trans.localPosition = new Vector2(xPos, trans.position.y);
			xPos += spaceBetween;
		}
	}
	private void ShowPowerups(){
		foreach(Transform trans in activePowerups){
			//skip powerups that are already on screen
			if(!powerupsInView.Contains(trans)){
				powerupsInView.Add(trans);
				trans.gameObject.SetActive(true);
				StartCoroutine(FunctionLibrary.MoveElementBy(trans, new Vector2(0, powerupMovement), powerupMovementTime));
			}
		}
	}
}
