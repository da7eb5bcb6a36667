/*
 * Drives a fired shot. Rockets move themselves along direction each frame, while other shots are
 * launched by a Rigidbody force from setProjectile. Player shots deal direct damage plus falloff
 * splash to Obstacle-tagged enemies and also burst barrels; enemy shots hurt the player, and
 * rockets burst on the ground. Homing shots lock onto the current enemy with the most health
 * through GetTarget and re-aim each frame. Every removal, including lifetime expiry, goes through
 * Destruct, which spawns the effect, drops player shots from ProjectileList and plays the
 * explosion sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class Projectile : MonoBehaviour {
	public bool isRocket;
	
	public Vector3 direction = Vector3.forward;
	public float speed = 1f;
	public GameClasses.Gun fromGun;
	/// <summary>
	/// Kept out of Unity serialization; it is set in Start and compared against lifeTime in Update.
	/// </summary>
	[System.NonSerialized]
	public  float startTime;

    public float damage;

    public float lifeTime;
    public float splash;
    public bool homing;
    public Transform target;
    /// <summary>
    /// Enemies closer than this many units to the impact take splash damage in OnCollisionEnter.
    /// </summary>
    private float splashRange = 13.5f;
    private float maxDamping = 2f;
    private float currentDamping;

    public GameManager gameManager;

    /// <summary>
    /// True makes the Player the only valid target; false targets Obstacle-tagged enemies and
    /// barrels. True also keeps the shot out of ProjectileList handling in Destruct.
    /// </summary>
    public bool fromEnemy;

    public GameObject destroyEffect;

    public GameObject sprite;

    void Start()
    {
        startTime = Time.time;

        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
    }

    public void SetRotation()
    {
        if (sprite != null)
        {
            // The sprite's right axis is set to the reversed normalized direction, so a direction
            // of (2,0,0) gives a right axis of (-1,0,0).
            sprite.transform.right = new Vector3(direction.normalized.x*-1, direction.normalized.y * -1, direction.normalized.z * -1);
        }
    }

    public void setProjectile(Vector3 startPos, Vector3 endPos, int placeInLine)
    {
        // Squared distance divided by 100 is clamped to 1..1150, then 125 is added per place in
        // line. For example, a 20-unit gap gives 400/100 = 4, and placeInLine 2 adds 250, for 254.
        float forceAmount = Mathf.Clamp((startPos - endPos).sqrMagnitude/100, 1.0f, 1150.0f) + (placeInLine * 125);

        rigidbody.AddForce(direction.normalized*forceAmount);        
    }

    public void SetHoming()
    {
        // GetTarget reads gameManager, so it is looked up here rather than relying on Start having
        // run.
        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;

        GetTarget();

        homing = true;
    }

    public void GetTarget()
    {
        // With no enemies the shot is destroyed. Destroy only takes effect after the frame, so the
        // rest of the method still runs and leaves target unchanged.
        if(gameManager.enemyManager.CurrentEnemies.Count == 0)
        {
            Destruct();
        }

        Enemy biggest = null;
        // Keeps the enemy with the highest thisUnit.health. On a tie the earlier one in list order
        // stays, since only a strictly greater value replaces it.
        foreach(GameObject enemy in gameManager.enemyManager.CurrentEnemies)
        {
            if(biggest == null)
            {
                biggest = enemy.GetComponent<Enemy>();
                continue;
            }

            Enemy enemyScript = enemy.GetComponent<Enemy>();

            if(enemyScript.thisUnit.health > biggest.thisUnit.health)
            {
                biggest = enemyScript;
            }
        }

        if (biggest != null)
        {
            target = biggest.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Only rockets translate themselves; other shots move under physics alone, for example
        // from the setProjectile force.
        if (isRocket)
        {
            transform.Translate(direction.normalized * Time.deltaTime * speed);
        }


        // Lifetime expiry is checked before homing, and the return keeps homing code from running
        // on a shot already being destroyed.
        if (startTime + lifeTime < Time.time)
        {
            Destruct();
            return;
        }

        if (homing)
        {
            // A missing or deactivated target starts a new search this frame, and aiming resumes
            // on the next frame.
            if (target == null || !target.gameObject.activeInHierarchy)
            {

                GetTarget();
            }
            else
            {

                // Angle from world right to the target: it is unsigned from Vector2.Angle, becomes
                // 360 minus itself when the target is above, and is then negated.
                Vector2 from = Vector2.right;
                Vector3 temp = (target.position) - transform.position;
                Vector2 to = temp;
                float angle = Vector2.Angle(from, to);
                Vector3 cross = Vector3.Cross(from, temp);
                if (cross.z > 0) angle = 360 - angle;

                angle *= -1;

                // The angle is multiplied by speed before rotating about Z, on top of a fixed -35
                // degree turn.
                Quaternion q = Quaternion.Euler(0, 0, -35) * Quaternion.AngleAxis(angle * speed, Vector3.forward);
                transform.rotation = q;

                // Homing shots also burst once within 0.25 units of the target, whether or not a
                // collision fires.
                if (Vector3.Distance(target.transform.position, transform.position) < 0.25f)
                {
                    Destruct();
                }
            }
        }
    }



    public void Destruct()
    {
        // The effect takes the prefab's own rotation, not the projectile's.
        Instantiate(destroyEffect, transform.position, destroyEffect.transform.rotation);

        // Only player shots are removed from ProjectileList, and the manager is looked up again if
        // Start has not set it.
        if (!fromEnemy)
        {
            if (gameManager == null)
            {
                gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
            }

            gameManager.ProjectileList.Remove(this.gameObject);
        }

        // The grenade explosion sound plays for every kind of projectile, as long as a
        // SoundManager instance exists.
        if (SoundManager.instance != null)
        {
            SoundManager.instance.DoGrenadeExplosion();
        }
        Destroy(this.gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider)
        {
            if (!fromEnemy)
            {
                // An Obstacle-tagged object is expected to carry an Enemy component; it takes full
                // damage here, then splash is applied around the impact.
                if (collision.gameObject.tag == "Obstacle")
                {
                    Enemy e = collision.gameObject.GetComponent<Enemy>();

                    e.GetDamage(damage);

                    if (gameManager == null)
                    {
                        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
                    }

                    List<GameObject> hurtList = new List<GameObject>();

                    foreach (GameObject enemy in gameManager.enemyManager.CurrentEnemies)
                    {
                        float dist = Vector3.Distance(enemy.transform.position, transform.position);

                        // If the directly hit enemy is in CurrentEnemies and within range, it also
                        // takes splash on top of the direct damage.
                        if (dist < splashRange)
                        {
                            hurtList.Add(enemy);
                        }
                    }

                    if (hurtList.Count > 0)
                    {
                        foreach (GameObject enemy in hurtList)
                        {
                            float eDist = Vector3.Distance(enemy.transform.position, transform.position);


                            // Splash falls off linearly to zero at splashRange: with splash 40, an
                            // enemy 3.5 units away takes 40 / 13.5 * 10, about 29.6.
                            enemy.GetComponent<Enemy>().GetDamage(splash / splashRange * (splashRange - eDist));
                        }
                    }
                    
                    Destruct();
                }

                // Hitting a DestructableProjectile bursts the Barrel on it together with this
                // shot.
                if (collision.gameObject.tag == "DestructableProjectile")
                {
                    collision.gameObject.GetComponent<Barrel>().Destruct();
                    Destruct();
                }

            }
            else
            {
                // Enemy shots react only to the Player, dealing their full damage and then
                // destroying themselves.
                if (collision.gameObject.tag == "Player")
                {
                    Player p = collision.gameObject.GetComponent<Player>();

                    p.GetDamage(damage);

                    Destruct();
                }
            }

            // Ground contact from either side destroys rockets only; other projectiles are not
            // removed by touching the ground.
            if (collision.gameObject.tag == "Ground")
            {
                if (isRocket)
                {
                    Destruct();
                }
            }



        }
    }
}
