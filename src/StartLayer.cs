using UnityEngine;

public class StartLayer : MonoBehaviour {
	
	public float startingSpeed;
	
	public float resetAt;
	
	// Update is called once per frame
	void Update () 
	{
		// Scrolls left at startingSpeed units per second and deactivates once past resetAt, rather
		// than wrapping.
		transform.position-=Vector3.right*startingSpeed*Time.deltaTime;
		if(transform.position.x<resetAt) {
			gameObject.SetActive(false);
		}
	}
}
