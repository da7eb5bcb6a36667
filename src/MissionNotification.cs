using UnityEngine;
using System.Collections;

public class MissionNotification : MonoBehaviour {

	//Notification objects that will appear on screen
	public Transform[] notifications;
	public TextMesh[] texts;
	//how far should it fall
	public float yMovement;
	//How much time should it be on screen
	public float displayTime;
	//how fast should it move up and down
	public float speed;

	//which notifications are currently in use
	private bool[] usedNotifications;
	//pauses the display timer when set
	private bool paused;
	
	void Start () {
		// One flag per slot. texts must match notifications index for index.
		usedNotifications = new bool[notifications.Length];
		paused = false;
	}
	
	public void ShowNotification(string text){
		//make sure there's an empty slot
		for(int i = 0; i < usedNotifications.Length; i++){
			if(!usedNotifications[i]){
				usedNotifications[i] = true;
				texts[i].text = text;
				//use slot for this notification
				StartCoroutine(FunctionLibrary.MoveElementBy(notifications[i], new Vector2(0, -(yMovement + (i * yMovement))), speed));
				//have it wait for a while and hide
				StartCoroutine(WaitAndHide(i));
				return;
			}
		}
	}
	private IEnumerator WaitAndHide(int index){
		//wait till time passes
		float i = 0;
		// Progress goes from 0 to 1 over displayTime seconds of unpaused frames.
		float rate = (1 / displayTime);
		while(i < 1){
			//pause if we need to
			if(!paused){
				i += Time.deltaTime * rate;
			}
			yield return 0;
		}
		//hide notification
		StartCoroutine(FunctionLibrary.MoveElementBy(notifications[index], new Vector2(0, yMovement + (index * yMovement)), speed));
		//and reset slot to use again after hiding duration
		StartCoroutine(FunctionLibrary.CallWithDelay(ResetElement, index, speed));
	}
	private void ResetElement(int index){
		usedNotifications[index] = false;
	}
}
