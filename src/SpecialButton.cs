/*
 * Drives the on-screen button for the player's special ability. SetButton links the player and
 * sets the icon and count. A click calls UseSpecial, which fires the special, spends one use,
 * records the time, and starts showCooldown to drain the radial fill. Disable and Enable block and
 * allow use for some special types.
 */
using UnityEngine;
using System.Collections;

public class SpecialButton : MonoBehaviour {

	public dfRadialSprite cooldown;
	public dfLabel amount;
	public dfButton sprite;
	public dfSprite Icon;
	public dfSprite disabledSprite;
	private Player player;
	bool disabled = false;


	/// <summary>
	/// Must run before UseSpecial or Disable use the player; shows the remaining count only for usable
	/// specials.
	/// </summary>
	public void SetButton(Player _player){
		player = _player;
	
		if(player.myVehicle.mySpecial.usable){
			amount.Text = player.specialAmount.ToString();
						
		}else{
			amount.gameObject.SetActive(false);
		}
		
		Icon.SpriteName = player.myVehicle.mySpecial.thisType.ToString();	
		if(player.myVehicle.mySpecial.thisType == GameClasses.specialTypes.Shield){
			cooldown.IsVisible = true;
		}
		
	}

	public void Disable(){
		if(player == null){
			disabledSprite.enabled = true;
			return;
		}
		// Only EMP, Shield, Healing and StopTime are blocked here. With no player set, the overlay
		// is shown but the flag stays off.
		if(player.myVehicle.specialType == GameClasses.specialTypes.EMP|| player.myVehicle.specialType == GameClasses.specialTypes.Shield || player.myVehicle.specialType == GameClasses.specialTypes.Healing ||
			player.myVehicle.specialType == GameClasses.specialTypes.StopTime){
			disabled = true;
			disabledSprite.enabled = true;
		}
	}
	public void Enable(){
		disabled = false;
		disabledSprite.enabled = false;
	}
	public IEnumerator showCooldown(){
		cooldown.IsVisible = true;
		float startTime = Time.realtimeSinceStartup;
		float endTime = startTime + player.myVehicle.mySpecial.cooldown;
		// Uses real time, so the fill drains at the same rate whatever Time.timeScale is. A 4
		// second cooldown has drained to 0.75 after 1 second.
		while(Time.realtimeSinceStartup < endTime){
			float elapsed = Time.realtimeSinceStartup - startTime;
			float lerp = 1.0f - (elapsed/player.myVehicle.mySpecial.cooldown); 
			cooldown.FillAmount = lerp;
			yield return null;
		}
		cooldown.FillAmount = 0f;
	}
	public void UseSpecial(){	
		// Refuses while disabled, not usable, out of uses, or before cooldown seconds have passed
		// since specialTime.
		if(disabled || !player.myVehicle.mySpecial.usable || player.specialAmount <= 0 || player.specialTime + player.myVehicle.mySpecial.cooldown >= Time.time){

			return;
		}
		player.doSpecial();
		player.specialAmount--;
		amount.Text = player.specialAmount.ToString();
		player.specialTime = Time.time;
		
		StartCoroutine(showCooldown());
	}	
	public void OnMouseDown(dfControl control, dfMouseEventArgs mouseEvent){
		UseSpecial();
	}
}
