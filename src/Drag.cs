/*
 * Drags the object with the mouse. On press it stores the offset from the cursor's world point,
 * taken at the object's screen depth. Each frame while the left button is held, the object moves
 * to cursor plus offset.
 */
using UnityEngine;
using System.Collections;

public class Drag : MonoBehaviour {
	
	IEnumerator OnMouseDown(){
		
		Vector3 screenPosition = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPosition.z));
         
        while(Input.GetMouseButton(0)){
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPosition.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
            
            transform.position = curPosition;
            
            yield return null;
        }
    }
}
