/*
 * Copies the target's position every frame, keeping this object on it.
 */
using UnityEngine;

public class Follow : MonoBehaviour {

	public Transform target;

	private void Update () {
		transform.position = target.position;
	}
}
