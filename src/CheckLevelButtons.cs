/*
 * Shows level buttons that lie inside a rectangle on the world map and hides those outside it.
 * Start finds the map, the two corner markers and every object tagged LevelButton by their scene
 * names. The rectangle runs from LeftTop's x and y to RightBot's. SetButtons checks every button
 * against it at once, while FixedUpdate checks them only on steps where the map has moved since
 * the previous step. LargerMap and SmallerMap resize the map sprite.
 */
using UnityEngine;

public class CheckLevelButtons : MonoBehaviour {

	public GameObject[] LevelButtons;
	public Transform WorldMap;
	Vector3 lastPosition;
	public Transform LeftTop;
	public Transform RightBot;
	// Use this for initialization
	void Start () {
		LeftTop = GameObject.Find("LevelButtonLeftTop").transform;
		RightBot = GameObject.Find("LevelButtonRightBot").transform;
		WorldMap = GameObject.Find("LevelSelect").transform;
		lastPosition = WorldMap.position;
		LevelButtons = GameObject.FindGameObjectsWithTag("LevelButton");
	}
	
	public void LargerMap(){
		dfSprite worldMapSprite = WorldMap.GetComponent<dfSprite>();
		// Grows the map by 250 across and 162.5 down; SmallerMap subtracts the same amounts, so
		// one step of each cancels out.
		worldMapSprite.Size = new Vector2(worldMapSprite.Width + 250,worldMapSprite.Height +162.5f );
	}
	public void SmallerMap(){
		dfSprite worldMapSprite = WorldMap.GetComponent<dfSprite>();
		worldMapSprite.Size = new Vector2(worldMapSprite.Width - 250,worldMapSprite.Height - 162.5f );
	}
	
	public void SetButtons(){
		foreach(GameObject button in LevelButtons){
				
			// Inside means strictly right of LeftTop, left of RightBot, below LeftTop and above
			// RightBot in world y. A button exactly on an edge passes neither test and keeps its
			// current state.
			if(button.transform.position.x > LeftTop.position.x && button.transform.position.x < RightBot.position.x &&
				button.transform.position.y < LeftTop.position.y && button.transform.position.y > RightBot.position.y){
				
				button.GetComponent<LevelButton>().thisButton.IsVisible = true;
			}else if(button.transform.position.x < LeftTop.position.x || button.transform.position.x > RightBot.position.x ||
				button.transform.position.y > LeftTop.position.y || button.transform.position.y < RightBot.position.y){
				button.GetComponent<LevelButton>().thisButton.IsVisible = false;	
			}
		}
	}
	void FixedUpdate () {
		
		foreach(GameObject button in LevelButtons){
				
			// Only hidden buttons are tested for coming into view and only visible ones for
			// leaving it. Nothing happens while the map stays still.
			if(lastPosition != WorldMap.position && !button.GetComponent<LevelButton>().thisButton.IsVisible){
				if(button.transform.position.x > LeftTop.position.x && button.transform.position.x < RightBot.position.x &&
					button.transform.position.y < LeftTop.position.y && button.transform.position.y > RightBot.position.y){
						button.GetComponent<LevelButton>().thisButton.IsVisible = true;	
						
				}
			}
			if(lastPosition != WorldMap.position && button.GetComponent<LevelButton>().thisButton.IsVisible){
				
				if(button.transform.position.x < LeftTop.position.x || button.transform.position.x > RightBot.position.x ||
					button.transform.position.y > LeftTop.position.y || button.transform.position.y < RightBot.position.y){
					
					button.GetComponent<LevelButton>().thisButton.IsVisible = false;	
				}
			}
		}
		// Saved after the loop, so every button compares against the same previous position.
		lastPosition = WorldMap.position;
	}
}
