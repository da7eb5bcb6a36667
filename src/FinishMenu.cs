/*
 * Fills the game-over panel with the coins, the distance and the mission texts, and sets the audio
 * button from the saved audio flag. Then it slides the panel up by yMovement. Hide slides it back
 * down by the same amount and disables it once the move time ends.
 */
using UnityEngine;

public class FinishMenu : MonoBehaviour {

	//Movement amount when game over comes up
	public float yMovement;

	//Game over texts
	public TextMesh[] missionTexts;
	public TextMesh[] missionStats;
	public TextMesh coinAmmount;
	public TextMesh distanceAmmount;
	public SpriteRenderer audioButton;
	public Sprite[] audioButtonSprites;

	public void Setup(string[] missionTextsData, string[] missionStatsData, int coins, int distance, float movementTime){
		coinAmmount.text = coins.ToString();
		distanceAmmount.text = distance + "M";
		
		// Both loops run over the TextMesh arrays, so each data array must be at least as long.
		for(int i = 0; i < missionTexts.Length; i++){
			missionTexts[i].text = missionTextsData[i];
		}
		for(int i = 0; i < missionStats.Length; i++){
			missionStats[i].text = missionStatsData[i];
		}
		
		if(SaveManager.audioEnabled == 1){
			audioButton.sprite = audioButtonSprites[1];
		}else{
			audioButton.sprite = audioButtonSprites[0];
		}
		
		StartCoroutine(FunctionLibrary.MoveElementBy(transform, new Vector2(0, yMovement), movementTime));
	}
	
	public void UpdateAudioButton(){
		// Flips by comparing the current sprite, not by rereading SaveManager.
		if(audioButton.sprite == audioButtonSprites[0]){
			audioButton.sprite = audioButtonSprites[1];
		}else{
			audioButton.sprite = audioButtonSprites[0];
		}
	}
	
	public void Hide(float movementTime){
		StartCoroutine(FunctionLibrary.MoveElementBy(transform, new Vector2(0, -yMovement), movementTime));
		StartCoroutine(FunctionLibrary.ChangeEnabledState(gameObject, false, movementTime));
	}
}
