/*
 * Moves a barrel left along world X at a constant speed and removes it when its lifetime runs out
 * or it hits the player, who takes its damage. Every removal goes through Destruct, which spawns
 * the destroy effect before deleting the object.
 */
using UnityEngine;

public class Barrel : MonoBehaviour {
	public float speed;
    public float destroyTime;
    public float startTime;
    public float damage;
    public bool destroyable;

    public GameObject destroyEffect;

	
	// Use this for initialization
    void Awake()
    {
        startTime = Time.time;
    }
	
	// Update is called once per frame
	public void Update () {
		transform.position -= Vector3.right * speed * Time.deltaTime; 

        // Lifetime counts from Awake, so a destroyTime of 5 removes the barrel on the first frame
        // that is more than 5 seconds after it spawned.
        if (startTime + destroyTime < Time.time)
        {
            Destruct();
        }
	}

    public void Destruct()
    {
        Instantiate(destroyEffect, transform.position, destroyEffect.transform.rotation);

        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only objects tagged Player are hurt; any other collision leaves the barrel moving.
        if (collision.collider && collision.gameObject.tag == "Player")
        {
            Player p = collision.gameObject.GetComponent<Player>();

            p.GetDamage(damage);

            Destruct();
        }
    }

}
