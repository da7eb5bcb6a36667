/*
 * Runs one level-select button. Menu calls setButton to decide, from the account's progress,
 * whether the button stays clickable. A click waits 0.1 seconds and records the world and level to
 * play. It then starts the game, or for level 99 opens the crucible options.
 */
using UnityEngine;
using System.Collections;

public class LevelButton : MonoBehaviour {
	
	Menu menu;
	Account.LevelScore myScore;
	
	public int World;
	public int Level;
	
	dfLabel Highscore;
	
	bool unlocked;
	
	public dfButton thisButton;
	
	public Transform LeftTop;
	public Transform RightBot;
	
	public Transform WorldMap;
	
	Vector3 lastPosition;
	
	public void Awake(){
		menu = FindObjectOfType(typeof(Menu)) as Menu;
		
		thisButton = GetComponent<dfButton>();
		 
	}
	
	public void setButton(){
		// With currentWorld 2 and currentLevel 3, all World 1 buttons and World 2 levels up to 3
		// unlock, while World 2 Level 4 is disabled.
		if(menu.account.currentWorld > World || (menu.account.currentWorld == World && menu.account.currentLevel >= Level)){
			unlocked = true;
		}
		else if (Level == 99){
			unlocked = true;	
		}
		else{
			thisButton.Disable();
		}
		
		thisButton.IsVisible = false;
		
	}
	
	IEnumerator Wait() {
        yield return new WaitForSeconds(0.1f);
		menu.account.WorldToPlay = World;
		menu.account.LevelToPlay = Level;
		if(Level == 99){
			(FindObjectOfType(typeof(Menu)) as Menu).SwitchState(Menu.MenuState.CrucibleOptions);	
		}
		else{
			(FindObjectOfType(typeof(Menu)) as Menu).StartGame();
		}
    }
	
	public void OnMouseDown(dfControl control, dfMouseEventArgs mouseEvent)
	{
		StartCoroutine(Wait());
	}
	
}
