/*
 * Keeps its GameObject alive when a new scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
}
