/*
 * Removes its game object 3.5 seconds after Start, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Destroy : MonoBehaviour {

	void Start () {
        StartCoroutine(Destroooooy());
	}
    public IEnumerator Destroooooy()
    {
        yield return new WaitForSeconds(3.5f);
        Destroy(gameObject);
    }
}
