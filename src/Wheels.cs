using UnityEngine;

public class Wheels : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
        // Spins at 5000 degrees per second, regardless of vehicle speed.
        transform.Rotate(-Vector3.forward * Time.deltaTime * 5000);
	}
}
