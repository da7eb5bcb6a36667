using UnityEngine;

public class Turret : MonoBehaviour {

    /// <summary>
    /// Mask for layer 2, which is Unity's built-in Ignore Raycast layer.
    /// </summary>
    int layerMask = 1 << 2;
	
	// Update is called once per frame
	void Update () {
        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
	    RaycastHit hit;
        //shoots a ray through the current mouse position
        if(Physics.Raycast (ray, out hit, Mathf.Infinity, layerMask) == false)
        {
            Vector2 screenPos = Camera.main.WorldToScreenPoint (transform.position);
            Vector3 direction = Input.mousePosition - new Vector3(screenPos.x, screenPos.y, 0.0f);
            transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg));
        }
	}
}
