/*
 * Spins the object about its Z axis each frame, either in proportion to its Rigidbody's horizontal
 * speed in either direction or at the fixed speed rate.
 */
using UnityEngine;

public class GrenadeRotation : MonoBehaviour {
    public int speed;
    public bool usesRigidbodyForce = true;
	
	// Update is called once per frame
	void Update () {
        if (usesRigidbodyForce)
            transform.Rotate(-Vector3.forward * Time.deltaTime * (28 * Mathf.Abs(rigidbody.velocity.x)));
        else
            transform.Rotate(Vector3.forward * Time.deltaTime * speed);
	}
}
