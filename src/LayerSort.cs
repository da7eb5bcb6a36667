/*
 * On Start, puts the object's renderer and each direct child's renderer on the Level sorting
 * layer, at the order given by layer.
 */
using UnityEngine;

public class LayerSort : MonoBehaviour {
	public int layer = 12;

	// Use this for initialization
	void Start () {
		SortLayer(gameObject);
		foreach(Transform children in transform)
		{
			SortLayer(children.gameObject);
		}
	}
	
	void SortLayer(GameObject target)
	{
		target.renderer.sortingLayerName = "Level";
		target.renderer.sortingOrder = layer;
	}

}
