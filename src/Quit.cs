/*
 * A click waits 0.15 seconds, then quits from scene 0, shows the ad window when quitReward is set,
 * or otherwise ends the game.
 */
using UnityEngine;
using System.Collections;

public class Quit : MonoBehaviour {

	public bool quitReward = false;
	IEnumerator Wait(){
		yield return new WaitForSeconds(0.15f);
		if(Application.loadedLevel == 0)
			Application.Quit();
		else if(quitReward)
			(FindObjectOfType(typeof(InterfaceManager)) as InterfaceManager).ShowAdWindow();
		else
			(FindObjectOfType(typeof(GameManager)) as GameManager).EndGame(true);
	}
	
	public void OnMouseDown(dfControl control, dfMouseEventArgs mouseEvent){
		StartCoroutine(Wait());
		
	}
}
