/*
 * Shows the child Tooltip label while the pointer is over the button, finding it by name if it is
 * unassigned, and turns the label's GameObject on or off with each click.
 */
using UnityEngine;
public class CarPartButton : MonoBehaviour {

	public dfLabel Tooltip;
	
	public void OnMouseEnter(dfControl control, dfMouseEventArgs mouseEvent){
		if(Tooltip == null){
			Tooltip = transform.FindChild("Tooltip").GetComponent<dfLabel>();	
		}
		Tooltip.enabled = true;
	}
	public void OnMouseDown(dfControl control, dfMouseEventArgs mouseEvent){
		bool flip =  Tooltip.gameObject.activeInHierarchy?false:true;
		Tooltip.gameObject.SetActive(flip);
	}
	
	public void OnMouseLeave(dfControl control, dfMouseEventArgs mouseEvent){
		Tooltip.enabled = false;
	}
	
}
