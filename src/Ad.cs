/*
 * Keeps the parent object across scene loads, has GameManager load the menu a second later, and
 * destroys the parent when clicked.
 */
using UnityEngine;

public class Ad : MonoBehaviour
{
	public void SetDestroy(){
		DontDestroyOnLoad(transform.parent.gameObject);
		Debug.Log(transform.parent.gameObject);
		Invoke("Load",1f);
	}
	public void Load(){
		(FindObjectOfType(typeof(GameManager)) as GameManager).SetLoadMenu();
	}
	void OnMouseDown(){
		Debug.Log("click");
		DestroyImmediate(transform.parent.gameObject);
	}
}
