/*
 * Downloads an image from a URL in a coroutine and shows it on a UITexture added to this
 * GameObject.
 */
using UnityEngine;
using System.Collections;

public class fbloadimage : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void loadimage (string img) {
		StartCoroutine(loading(img));
	
	}
	IEnumerator loading(string img){
		WWW www = new WWW(img);
		Texture2D bannerimg =new Texture2D(300, 250, TextureFormat.RGB24, false);
		yield return www;
		// On a download error the texture is never filled, but it is still attached below.
		if(www.error == null) www.LoadImageIntoTexture(bannerimg);
		www.Dispose();
		gameObject.AddComponent(typeof(UITexture));
		GetComponent<UITexture>().mainTexture=bannerimg;
		GetComponent<UITexture>().width = 55; // make it 55 pixels x 55 pixels
		GetComponent<UITexture>().height = 55;
		GetComponent<UITexture>().depth=14;
		
	}
	void Update () {
	
	
	}
}
