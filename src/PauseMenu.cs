using UnityEngine;

public class PauseMenu : MonoBehaviour {

	//Both of center panels that appear on screen
	public Transform top;
	public Transform main;
	//How much to move both panels
	public float topMovementY;
	public float mainMovementY;
	
	//Mission texts that needs updating
	public TextMesh[] missionTexts;
	public TextMesh[] missionStats;

	/// <summary>
	/// Top slides down and main slides up. Hide applies the exact opposite offsets, so the two
	/// calls must alternate.
	/// </summary>
	public void Setup(string[] missionTextsData, string[] missionStatsData, float transitTime){
		//Update mission text
		for(int i = 0; i < missionTexts.Length; i++){
			missionTexts[i].text = missionTextsData[i];
		}
		for(int i = 0; i < missionStats.Length; i++){
			missionStats[i].text = missionStatsData[i];
		}
		//animate both panels
		StartCoroutine(FunctionLibrary.MoveElementBy(top, new Vector2(0, -topMovementY), transitTime));
		StartCoroutine(FunctionLibrary.MoveElementBy(main, new Vector2(0, mainMovementY), transitTime));
	}
	
	public void Hide(float transitTime){
		//animate both panels off screen
		StartCoroutine(FunctionLibrary.MoveElementBy(top, new Vector2(0, topMovementY), transitTime));
		StartCoroutine(FunctionLibrary.MoveElementBy(main, new Vector2(0, -mainMovementY), transitTime));
	}
}
