/*
 * Shows a flag texture from Resources on a UITexture added to this GameObject, either at Start
 * unless loadnowimg is empty, or whenever loadflag is called.
 */
using UnityEngine;

public class loadcountryimage : MonoBehaviour {
	public string loadnowimg;
	// Use this for initialization
	void Start () {


		if(loadnowimg!=string.Empty)
		{
		loadflag(loadnowimg);
		}

	}
	
	public void loadflag (string flag) {
		print ("load flag");
		

		Texture2D banner =new Texture2D(300, 250, TextureFormat.RGB24, false);
		gameObject.AddComponent(typeof(UITexture));
		// The as cast yields null if no Texture2D is found at that path.
		GetComponent<UITexture>().mainTexture=Resources.Load("100percent/flags/"+ flag) as Texture2D;
		
		GetComponent<UITexture>().width = 56; // make it 56 pixels x 42 pixels
		GetComponent<UITexture>().height = 42;
		GetComponent<UITexture>().depth=14;
		


		print ("load flag");

	}
}
