using UnityEngine;

public class MainMenu : MonoBehaviour {

	//Overlay fade out
	public SpriteRenderer overlay;
	//Up-down arrow button
	public SpriteRenderer arrowButton;
	public SpriteRenderer audioButton;
	//Top panel
	public Transform header;
	//Panels that pops when each text is pressed
	public Transform shopMenu;
	public Transform missionMenu;
	//Texts in top panel
	public TextMesh coinAmmount;
	public TextMesh bestDistance;
	//Textures for up-down button
	public Sprite[] arrowTextures;
	public Sprite[] audioButtonTextures;
	//Mission texts
	public TextMesh[] missionTexts;
	public TextMesh[] missionStats;
	//Shop powerup texts
	public TextMesh[] powerUpNumbers;
	public TextMesh[] powerUpPrices;

	//Whether or not top panel is pulled down or not
	private bool mainMenuActive;
	//Whether or not mission panel is pulled up or not
	private bool missionsActive;
	//Whether or not shop panel is pulled down or not
	private bool shopActivated;
	
	void Start () {
		mainMenuActive = false;
		missionsActive = false;
		shopActivated = false;
	}
	
	public void Setup(int coins, int bestDist, string[] missionTextsData, string[] missionStatsData, string[] powerUpNumbersData, string[] powerUpPricesData){
		coinAmmount.text = coins.ToString();
		bestDistance.text = bestDist + "M";
		
		// Each data array needs at least as many entries as its text array.
		for(int i = 0; i < missionTexts.Length; i++){
			missionTexts[i].text = missionTextsData[i];
		}
		for(int i = 0; i < missionStats.Length; i++){
			missionStats[i].text = missionStatsData[i];
		}
		
		for(int i = 0; i < powerUpNumbers.Length; i++){
			powerUpNumbers[i].text = powerUpNumbersData[i];
		}
		
		for(int i = 0; i < powerUpPrices.Length; i++){
			powerUpPrices[i].text = powerUpPricesData[i];
		}
		
		// Sprite 1 marks audio on (audioEnabled == 1); any other value shows sprite 0.
		if(SaveManager.audioEnabled == 1){
			audioButton.sprite = audioButtonTextures[1];
		}else{
			audioButton.sprite = audioButtonTextures[0];
		}
	}
	
	public void ShowTop(){
		header.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Each press handles one state. An open mission panel closes first, and the top panel waits
	/// for a later press.
	/// </summary>
	public void ArrowButtonActivated(float transitTime){
		if(missionsActive){
			//if mission menu is activated, drag it back down to bottom
			StartCoroutine(FunctionLibrary.MoveElementBy(missionMenu, new Vector2(0f, 5f), transitTime));
			missionsActive = false;
		}else if(mainMenuActive){
			//fade out dark overlay
			StartCoroutine(FunctionLibrary.FadeScreen(overlay, transitTime, 0f));
			//pull up top panel 
			StartCoroutine(FunctionLibrary.MoveElementBy(header, new Vector2(0f, 1f), transitTime));
			//change arrow button sprite to point down
			arrowButton.sprite = arrowTextures[0];
			//update boolean indicator
			mainMenuActive = false;
		}else{
			//apply dark overlay
			StartCoroutine(FunctionLibrary.FadeScreen(overlay, transitTime, 0.7f));
			//pull down top panel
			StartCoroutine(FunctionLibrary.MoveElementBy(header, new Vector2(0f, -1f), transitTime));
			//change arrow button sprite to point up
			arrowButton.sprite = arrowTextures[1];
			//update boolean indicator
			mainMenuActive = true;
		}
	}
	
	/// <summary>
	/// The flag stops a second press from sliding the shop another 7.75 up.
	/// </summary>
	public void ShopActivated(float transitTime){
		//show shop menu
		if(!shopActivated){
			shopActivated = true;
			StartCoroutine(FunctionLibrary.MoveElementBy(shopMenu, new Vector2(0f, 7.75f), transitTime));
		}
	}
	
	/// <summary>
	/// There is no flag check here: a call while the shop is closed still moves it down 7.75.
	/// </summary>
	public void ShopDeactivated(float transitTime){
		//hide shop menu
		shopActivated = false;
		StartCoroutine(FunctionLibrary.MoveElementBy(shopMenu, new Vector2(0f, -7.75f), transitTime));
	}

	public void MissionsActivated(float transitTime){
		//show missions menu
		if(!missionsActive){
			missionsActive = true;
			StartCoroutine(FunctionLibrary.MoveElementBy(missionMenu, new Vector2(0f, -5f), transitTime));
		}
	}

	public void AudioToggle(){
		if(audioButton.sprite == audioButtonTextures[0]){
			audioButton.sprite = audioButtonTextures[1];
		}else{
			audioButton.sprite = audioButtonTextures[0];
		}
	}
	
	/// <summary>
	/// Returns the summed slide time. With transitTime 0.5 and both panels open it gives 1.0, and
	/// the header is disabled after that delay.
	/// </summary>
	public float HideMenu(float transitTime){
		//variable to help with finishing up animation
		float totalTime = 0f;
		//hide missions menu if active
		if(missionsActive){
			missionsActive = false;
			StartCoroutine(FunctionLibrary.MoveElementBy(missionMenu, new Vector2(0f, 5f), transitTime));
			totalTime += transitTime;
		}
		//hide top panel if active
		if(mainMenuActive){
			mainMenuActive = false;
			StartCoroutine(FunctionLibrary.MoveElementBy(header, new Vector2(0f, 1f), transitTime));
			arrowButton.sprite = arrowTextures[0];
			totalTime += transitTime;
			//remove overlay
			StartCoroutine(FunctionLibrary.FadeScreen(overlay, transitTime, 0f));
		}
		// Also runs when nothing was open, with a delay of 0.
		StartCoroutine(FunctionLibrary.ChangeEnabledState(header.gameObject, false, totalTime));
		return totalTime;
	}
}
