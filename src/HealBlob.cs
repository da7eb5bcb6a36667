/*
 * Moves a blob each frame and turns it to face its target. Within 3.5 units it calls GetHealing on
 * the target's Enemy and removes itself. An Invoke from Start removes it without healing after 1.5
 * seconds.
 */
using UnityEngine;

public class HealBlob : MonoBehaviour {
    public Transform target;
    public Vector3 direction;
    float speed = 3; 

	// Use this for initialization
	void Start () {
        Invoke("Remove", 1.5f);
	}
	
	// Update is called once per frame
	void Update () {
        if (target != null)
        {
            transform.Translate(direction * Time.deltaTime * speed);

            if(Vector3.Distance(transform.position, target.position) < 3.5f)
            {
                Destroy();
                return;
            }


            Vector2 from = Vector2.right;
            Vector3 temp = target.position - transform.position;
            Vector2 to = temp;
            float angle = Vector2.Angle(from, to);
            Vector3 cross = Vector3.Cross(from, temp);
            // Vector2.Angle is unsigned, so a target above (cross Z equals its Y offset) gets 360
            // minus it; a target straight up ends as -270, the same as a 90 degree turn.
            if (cross.z > 0) angle = 360 - angle;

            angle *= -1;

            Quaternion q = Quaternion.Euler(0, 0, -180) * Quaternion.AngleAxis(angle, Vector3.forward);
            transform.rotation = q;

        }
	}

    void Remove()
    {
        DestroyImmediate(gameObject);
    }
    void Destroy()
    {
        target.GetComponent<Enemy>().GetHealing();
        DestroyImmediate(gameObject);
    }
}
