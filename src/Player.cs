/// <summary>
/// This is the class for the player's object in the game
/// </summary>

 
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives one player vehicle. SetVehicle loads its stats and effects, and Update then runs every
/// frame to fire the gun, run the automatic specials, recharge the shield and drift the vehicle
/// sideways. Incoming hits enter through GetDamage, pass through checkShield, and reach armor in
/// GetImmediateDamage. Triggered specials run through doSpecial.
/// </summary>
public class Player : MonoBehaviour
{

    public GameClasses gameClasses;
    public GameManager gameManager;
    /// <summary>
    /// Time the special was last used. Cooldown checks compare it with Time.time. GetSpecial
    /// replaces the initial -10 with a negative value derived from the cooldown and placeInLine.
    /// </summary>
    public float specialTime = -10;
    /// <summary>
    /// The special's upgrade count. It is 1-based, so it is used as index specialAmount - 1 into
    /// gameClasses.SpecialDamage.
    /// </summary>
    public int specialAmount = 1;
    /// <summary>
    /// Seconds accumulated since the last shot. GetGun starts it below zero so that vehicles
    /// further down the line fire their first shot later.
    /// </summary>
    float weaponTime = -10;
    public GameClasses.vehicleTypes vehicleType;
    public GameClasses.Vehicle myVehicle;
    /// <summary>
    /// Gates Update and GetImmediateDamage. It becomes true only at the end of SetVehicle and false
    /// again when the vehicle is destroyed.
    /// </summary>
    bool carSetUpComplete;

    public Transform Muzzle;
    public Transform Turret;
    public LineRenderer lineRenderer;
    public GameObject spritePlane;
    public GameObject turretPlane;
    public SpecialButton specialButton;
    public dfProgressBar VehicleHealth;
    public Transform AirSupportLocations;
    /// <summary>
    /// Centre of the horizontal drift. Random move targets stay within one unit either side of its
    /// x.
    /// </summary>
    Vector3 originalPosition; 
    public float RandomMovementSpeed;
    private Vector3 targetPosition; 

    private float startTime;
    private float journeyLength;

    public GameObject Target;

    public float gunDamage;
    public float specialDamage;

    public float shield;
    float maxShield;
    /// <summary>
    /// Added once per frame, not per second. Because it is a 1/12000 share of the full shield,
    /// recharging from zero takes 12000 frames; for example, maxShield 600 gives 0.05 per frame.
    /// </summary>
    float rechargeRate;
    public ParticleSystem FX_EMP;
    public ParticleSystem FX_Shield;
    public ParticleSystem FX_Laser;
    /// <summary>
    /// Reused buffer of enemies that the beam ray crosses during one shot. It is emptied after each
    /// beam shot so hits don't carry over.
    /// </summary>
    List<GameObject> hitList = new List<GameObject>();
    public bool active;
    /// <summary>
    /// Stagger index for this vehicle. Each step delays the first shot by a third of the gun
    /// frequency and the laser effect by a third of its duration.
    /// </summary>
    int placeInLine;
    /// <summary>
    /// Set when a railgun shot ends at a deflecting enemy. While set, Update leaves the beam end
    /// point where FireGun placed it; the next shot clears it.
    /// </summary>
    bool railgunDeflect;

    void Start()
    {
        gameClasses = FindObjectOfType(typeof(GameClasses)) as GameClasses;
        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        // Captured before the first move target is picked, so every later drift stays centred on
        // the spawn point.
        originalPosition = transform.position;
        getRandomMovementPosition();
    }

    /// <summary>
    /// This gets the car's stats and sets them accordingly and puts the car into the scene. 
    /// </summary>
    public void SetVehicle(GameClasses.Vehicle _thisVehicle, float largestModifier, int _placeInLine)
    {
        // An empty vehicle name means an unused slot. The object then stays inactive and
        // carSetUpComplete stays false, so Update does nothing for it.
        if (_thisVehicle.vehicleName == string.Empty)
        {
            return;
        }
        active = true;
        gameManager.prefabPoolManager.SpawnExplosion(name, transform.position);
        // Set before GetVehicle because GetGun and GetSpecial both read placeInLine to compute
        // their staggered start times.
        placeInLine = _placeInLine;
        // Must run before the damage lines below, because it fills myGun and mySpecial and sets
        // specialAmount.
        GetVehicle(_thisVehicle);


        // Adjustable loadouts keep a separate upgrade count per gun and per special type, indexed
        // by the enum value. Other vehicles have a single count each.
        if (myVehicle.myUpgrades.hasAdjustableLoadout)
        {
            // Upgrade counts are 1-based, so 1 is subtracted to index the tables. For example, gun
            // damage 10 with count 3 reads WeaponDamage[2]; if that entry is 1.5 and
            // largestModifier is 2, gunDamage is 30.
            gunDamage = myVehicle.myGun.damage * gameClasses.WeaponDamage[myVehicle.myUpgrades.AdjustableWeaponUpgradeCount[(int)myVehicle.gunType] - 1] * largestModifier;
            specialDamage = myVehicle.mySpecial.damage * gameClasses.SpecialDamage[myVehicle.myUpgrades.AdjustableSpecialUpgradeCount[(int)myVehicle.specialType] - 1] * largestModifier;
        }
        else
        {
            gunDamage = myVehicle.myGun.damage * gameClasses.WeaponDamage[myVehicle.myUpgrades.weaponUpgradeCount - 1] * largestModifier;
            specialDamage = myVehicle.mySpecial.damage * gameClasses.SpecialDamage[myVehicle.myUpgrades.specialUpgradeCount - 1] * largestModifier;
        }
        // Armor is refilled to the rating for the current armor upgrade each time a vehicle is
        // set.
        myVehicle.maxArmor = myVehicle.myUpgrades.ArmorRating[myVehicle.myUpgrades.armorUpgradeCount - 1];
        myVehicle.armor = myVehicle.maxArmor;
        // Cleared for every special. Only the shield special then uses the fill as a charge gauge.
        specialButton.cooldown.FillAmount = 0.0f;

        if (myVehicle.mySpecial.thisType == GameClasses.specialTypes.Shield)
        {
            // specialAmount holds the special's upgrade count, adjustable or plain (GetSpecial).
            maxShield = myVehicle.mySpecial.shieldStrength * largestModifier * gameClasses.SpecialDamage[specialAmount - 1];
            shield = maxShield;
            // Derived from the full shield, since shield equals maxShield at this point.
            rechargeRate = shield / 12000f;
            specialButton.cooldown.FillAmount = shield / maxShield;
            FX_Shield.Play();
        }
        // For a beam gun that is not collidable, the laser effect and its child effects are each
        // delayed by a third of the effect duration per place in line. For example, a 0.9 s effect
        // at place 2 waits 0.6 s.
        if (myVehicle.myGun.collidable == false)
        {
            float wait = (FX_Laser.duration / 3) * placeInLine;
            FX_Laser.startDelay = wait;
            foreach (Transform FX in FX_Laser.transform)
            {
                FX.GetComponent<ParticleSystem>().startDelay = wait;
            }
            FX_Laser.Play();
            if (SoundManager.instance != null)
                SoundManager.instance.DoLaser();
        }

        // Starts the machine gun sound once at setup; FireGun restarts it whenever it has stopped.
        if (myVehicle.gunType == GameClasses.gunTypes.MachineGun)
            if (SoundManager.instance != null)
               SoundManager.instance.DoMachineGun();

        // The health bar's maximum is the full armor, so the bar is read directly in armor points.
        VehicleHealth.MaxValue = myVehicle.armor;
        VehicleHealth.Value = myVehicle.armor;

        carSetUpComplete = true;
    }

    void Update()
    {
        if (carSetUpComplete == false)
        {
            return;
        }


        // The beam is measured from the turret, not the Muzzle.
        Vector3 turretPosition = Turret.transform.position;
        Vector3 Direction = Turret.transform.right;
        // Without an obstacle in the way, the beam is drawn 80 units long.
        Vector3 ReachEnd = (turretPosition + Direction * 80.0f);

        // Used to make sure the beam doesn't extend through walls
        if (myVehicle.myGun.collidable == true)
        {
            // The 2D raycast reports only the first collider it meets. The beam is shortened only
            // when that first collider is tagged Obstacle.
            RaycastHit2D hit = Physics2D.Raycast(new Vector2(turretPosition.x, turretPosition.y), new Vector2(Direction.x, Direction.y));

            if (hit.collider != null && hit.collider.gameObject.tag == "Obstacle")
            {
                ReachEnd = new Vector3(hit.point.x, hit.point.y, 0.0f);
            }
        }

        // Projectile guns draw no line. A deflected railgun shot keeps the shorter end point set
        // in FireGun until the next shot.
        if (!myVehicle.myGun.shootsProjectiles && !railgunDeflect)
        {
            lineRenderer.SetPosition(1, ReachEnd); 
        }

        // Called every frame; it fires only once weaponTime reaches the gun's frequency.
        FireGun();

        if (myVehicle.mySpecial.thisType == GameClasses.specialTypes.Shield)
        {
            // Recharge stops at maxShield.
            if (shield != maxShield)
            {
                shield = Mathf.Min(shield + rechargeRate, maxShield);
                specialButton.cooldown.FillAmount = shield / maxShield;
                // Restarts the shield effect that checkShield stopped when the shield was emptied.
                if (FX_Shield.isPlaying != true)
                    FX_Shield.Play(); 
            }
        }
        else if (myVehicle.mySpecial.thisType == GameClasses.specialTypes.HomingMissile)
        {
            // Ready once cooldown seconds have passed since specialTime. ShootHomingMissile and
            // Heal both stamp specialTime, which starts the next wait.
            if (specialTime + myVehicle.mySpecial.cooldown < Time.time)
            {
                ShootHomingMissile();
                StartCoroutine(specialButton.showCooldown());
            }
        }
        else if (myVehicle.mySpecial.thisType == GameClasses.specialTypes.Healing)
        {
            if (specialTime + myVehicle.mySpecial.cooldown < Time.time)
            {
                Heal();
                StartCoroutine(specialButton.showCooldown());
            }
        }

        // Move first, then pick a new target when within 0.05 units of the current one.
        MoveUnit(); 
        if (Vector3.Distance(transform.position, targetPosition) < 0.05f)
        {
            getRandomMovementPosition(); 
        }
    }

    public void getRandomMovementPosition()
    { 
       // Only x is randomised, within ±1 of originalPosition.x; y and z stay where they are.
       // startTime and journeyLength are reset so MoveUnit's ease restarts for the new leg.
       targetPosition = new Vector3(Random.Range(originalPosition.x + -1.0f, originalPosition.x + 1.0f), transform.position.y, transform.position.z);
       startTime = Time.time;
       journeyLength = Vector3.Distance(transform.position, targetPosition);
    }

    void MoveUnit()
    {
        // The lerp fraction grows with time since the leg began, divided by the leg length, and is
        // scaled by deltaTime. Lerping from the current position each frame eases the vehicle into
        // the target. For example, speed 1, leg length 0.5 and 0.25 s elapsed give fraction 0.5;
        // at 60 fps that closes about 0.8% of the remaining gap this frame.
        float distCovered = (Time.time - startTime) * RandomMovementSpeed;
        float fractionOfJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(transform.position, targetPosition, fractionOfJourney * Time.deltaTime);
        // The line start is re-pinned to the muzzle every frame because the vehicle keeps moving.
        lineRenderer.SetPosition(0, new Vector3(Muzzle.transform.position.x, Muzzle.transform.position.y, -0.001f));
    }

    /// <summary>
    /// Ensures that shields eat damage before the player does, if the player has shields
    /// </summary>
    public bool checkShield(float damage)
    {
        // With a shield special, every hit is handled here and true is returned, so GetDamage
        // skips the normal armor path. Any overflow is passed on to armor. For example, shield 5
        // and damage 8 leave the shield at 0 and send 3 to GetImmediateDamage. Damage equal to the
        // shield also takes the else branch and sends 0.
        if (myVehicle.mySpecial.thisType == GameClasses.specialTypes.Shield)
        {
            if (shield - damage > 0)
            {
                shield -= damage; 
            }
            else
            {
                float value = shield - damage;
                shield = 0;
                GetImmediateDamage(Mathf.Abs(value));
                FX_Shield.Stop(); 
            }
            // The button fill shows the remaining shield as a fraction of maxShield.
            specialButton.cooldown.FillAmount = shield / maxShield;
            specialTime = Time.time;
            return true;
        }
        else
            return false; 
    }

    public void GetDamage(float damage)
    {
        if (checkShield(damage))
        {
            return;
        }

        GetImmediateDamage(damage);
    }
    
    /// <summary>
    /// Applies damage straight to armor without the shield; checkShield uses it for overflow. The
    /// vehicle is destroyed only when armor would drop below zero. For example, armor 10 taking 10
    /// survives at 0, and any further positive hit destroys it.
    /// </summary>
    public void GetImmediateDamage(float damage)
    {
        // A vehicle already destroyed this frame takes no more hits.
        if (carSetUpComplete == false)
        {
            return;
        }
        if (gameObject != null && myVehicle.armor - damage < 0)
        {
            // Clearing this first also stops Update from running for the rest of the object's
            // existence.
            carSetUpComplete = false;
            VehicleHealth.Value = 0; 
            gameManager.PlayerDestroyed();
            gameManager.prefabPoolManager.SpawnExplosion("MegaExplosion", transform.position);
            if (SoundManager.instance != null)
                SoundManager.instance.DoPlayerExplosion(); 
            // Destroy completes at the end of the frame, which is why the guard flag above is
            // cleared before it.
            Destroy(gameObject); 
        }
        else
        {
            myVehicle.armor -= damage;
            StartCoroutine(DamageFlash());
            VehicleHealth.Value = myVehicle.armor; 
        }
    }

    public IEnumerator DamageFlash()
    {
        // Each flash ends by restoring white, so overlapping flashes still finish white.
        spritePlane.renderer.material.color = Color.red;
        yield return new WaitForSeconds(0.05f);
        spritePlane.renderer.material.color = Color.white; 

    }

    /// <summary>
    /// Runs specials that are triggered on demand. Shield, homing missile and healing run
    /// automatically from Update instead. Each check compares the single special type, so only one
    /// branch can act per call.
    /// </summary>
    public void doSpecial()
    {
        if (myVehicle.mySpecial.thisType == GameClasses.specialTypes.AirSupport)
            StartCoroutine("AirSupport"); 

        if (myVehicle.mySpecial.thisType == GameClasses.specialTypes.StopTime)
             gameManager.stopTime(myVehicle); 

        if (myVehicle.mySpecial.thisType == GameClasses.specialTypes.EMP)
            gameManager.emp(myVehicle, this); 

        if (myVehicle.mySpecial.thisType == GameClasses.specialTypes.UAVBot)
            SpawnUAV(); 
    }

    /// <summary>
    /// Used to spawn the UAV bot into the game scene
    /// </summary>
    public void SpawnUAV()
    {
        GameObject uavObject = Instantiate(myVehicle.mySpecial.objectPrefab) as GameObject;
        UAV uav = uavObject.GetComponent<UAV>();
        // The UAV receives this vehicle's specialDamage and the game manager. SetUAV then gives it
        // its lifetime, movement area and start target.
        uav.SetUAV(myVehicle.mySpecial, gameManager, specialDamage); 
    }

    /// <summary>
    /// Heals the player vehicle with the lowest health percentage
    /// </summary>
    public void Heal()
    {
        // Picks the lowest health percentage among player, player2 and player3, skipping absent
        // ones. Comparisons use strict greater-than, so ties keep the earlier player. For example,
        // 50/100, 30/60 and 20/80 pick player3 at 25%.
        Player healingTarget = gameManager.player;
        if (gameManager.player2 != null)
        {
            if (GetHealthPercentage(healingTarget) > GetHealthPercentage(gameManager.player2))
            {
                healingTarget = gameManager.player2;
            }
        }
        if (gameManager.player3 != null)
        {
            if (GetHealthPercentage(healingTarget) > GetHealthPercentage(gameManager.player3))
            {
                healingTarget = gameManager.player3;
            }
        }

        // Heals by specialDamage, capped at the target's maxArmor.
        if (healingTarget.myVehicle.armor + specialDamage > healingTarget.myVehicle.maxArmor)
        {
            healingTarget.myVehicle.armor = healingTarget.myVehicle.maxArmor;
        }
        else
        {
            healingTarget.myVehicle.armor += specialDamage;
        }
        healingTarget.VehicleHealth.Value = healingTarget.myVehicle.armor;
        specialTime = Time.time;
    }

    /// <summary>
    /// Returns the percentage of health of the player
    /// </summary>
    private float GetHealthPercentage(Player player)
    {
        // Dividing by maxArmor / 100 gives a 0–100 percentage; for example, 45 / (150 / 100) is
        // 30.
        return player.myVehicle.armor / (player.myVehicle.maxArmor / 100f);
    }

    /// <summary>
    /// Spawns the homing missile into the scene 
    /// </summary>
    public void ShootHomingMissile()
    {
        // The missile starts at the turret heading straight up and is registered in the game
        // manager's ProjectileList. SetHoming is called after the fields are set.
        GameObject proj = Instantiate(myVehicle.mySpecial.objectPrefab, Turret.transform.position, Quaternion.identity) as GameObject;
        Projectile script = proj.GetComponent<Projectile>();
        gameManager.ProjectileList.Add(proj);
        script.direction = Vector3.up;
        script.speed = 20;
        script.lifeTime = 500;
        script.damage = specialDamage;
        script.startTime = Time.time;
        script.gameObject.layer = LayerMask.NameToLayer("PlayerProjectile");
        specialTime = Time.time;
        script.SetRotation();
        script.SetHoming();
        if (SoundManager.instance != null)
            SoundManager.instance.DoHomingMissle();
    }

    /// <summary>
    /// Performs the animation and effects for the airsupport missile strikes
    /// </summary>
    public IEnumerator AirSupport()
    {
        // Launches 15 strikes 0.15 s apart, about 2.25 s in all. Spawn points cycle through
        // children named "From0", "From1" and so on, using i modulo the child count. Each spawn
        // point's "To" child gives the flight direction. With 4 children, the strikes use From0 to
        // From3 and then repeat.
        int i = 0; 
        float frequency = 0.15f;

        while (i < 15)
        {
            Transform spawn = AirSupportLocations.FindChild("From" + (i % AirSupportLocations.childCount));
            GameObject proj = Instantiate(myVehicle.mySpecial.objectPrefab, spawn.transform.position, Quaternion.identity) as GameObject;
            Projectile script = proj.GetComponent<Projectile>();
            gameManager.ProjectileList.Add(proj);

            script.direction = (spawn.transform.FindChild("To")).transform.position - spawn.transform.position;
            script.speed = 45;
            script.lifeTime = 2;
            script.damage = specialDamage;
            script.SetRotation();
           if(SoundManager.instance !=null)
                SoundManager.instance.DoAirSupport(); 
            i++; 
            yield return new WaitForSeconds(frequency);
        }
        yield break;
    }

    private void FireGun()
    {
        // weaponTime counts up by frame time until it reaches the gun's frequency, then resets to
        // 0 when a shot fires.
        weaponTime += Time.deltaTime;
        if (weaponTime >= myVehicle.myGun.frequency)
        {
            weaponTime = 0;
            // Cleared every shot so Update resumes drawing the full beam unless this shot deflects
            // again.
            railgunDeflect = false;  
            if (myVehicle.myGun.shootsProjectiles == false)
            {
                myVehicle.myGun.lineStartTime = Time.time;
                if (myVehicle.gunType == GameClasses.gunTypes.RailGun)
                {
                    // A railgun beam is visible only for 0.15 s after each shot.
                    StartCoroutine(ShowLine(myVehicle.myGun.frequency));
                }

                if(SoundManager.instance!=null)
                {
                    if(myVehicle.gunType == GameClasses.gunTypes.MachineGun && !SoundManager.instance.MachineGun.isPlaying)
                     {
                        SoundManager.instance.DoMachineGun();
                    }
                    else if (myVehicle.gunType == GameClasses.gunTypes.Laser && !SoundManager.instance.Laser.isPlaying)
                    {
                        SoundManager.instance.DoLaser();
                    }
                }

                // Hits are tested against each collider's axis-aligned bounds box along this ray,
                // which has no length limit.
                Ray ray = new Ray(Turret.transform.position, Turret.transform.right);
                float t = 0;

                // The first child, in order, whose bounds the ray crosses is destructed as a
                // Barrel. The break limits this to one per shot.
                foreach (Transform child in gameManager.enemyManager.ProjectileContainer)
                {
                    Bounds bds = child.collider.bounds;
                    if (bds.IntersectRay(ray) == true)
                    {
                        child.GetComponent<Barrel>().Destruct();
                        break;
                    }
                }


                // Collects every current enemy the ray crosses; the nearest-hit logic below
                // chooses among them.
                foreach (GameObject child in gameManager.enemyManager.CurrentEnemies)
                {
                    Bounds bds = child.collider.bounds;
                    if (bds.IntersectRay(ray, out t) == true)
                    {
                        hitList.Add(child.gameObject);
                    }
                }



                // A collidable beam affects only the enemy whose centre is nearest the vehicle.
                // For example, hits at 3 and 7 units affect only the one at 3.
                if (myVehicle.myGun.collidable == true)
                {
                    if (hitList.Count == 0)
                    {
                        return;
                    }
                    GameObject objectToAffect = hitList[0];
                    float distance = Vector3.Distance(objectToAffect.transform.position, transform.position);
                    for (int i = 1; i < hitList.Count; i++)
                    {
                        if (Vector3.Distance(hitList[i].transform.position, transform.position) < distance)
                        {
                            objectToAffect = hitList[i];
                            distance = Vector3.Distance(hitList[i].transform.position, transform.position);
                        }
                    }
                    if (objectToAffect.GetComponent<Enemy>().thisUnit.specialFunction == EnemyManager.SpecialFunction.DeflectEnergy && myVehicle.gunType == GameClasses.gunTypes.Laser)
                    {
                        // A laser striking a DeflectEnergy enemy is redirected instead of dealing
                        // damage, from where the ray meets it.
                        objectToAffect.collider.bounds.IntersectRay(ray, out t);
                        objectToAffect.GetComponent<Enemy>().DeflectBeam(Turret.transform.right, ray.GetPoint(t), this);
                    }
                    else
                    {
                        objectToAffect.GetComponent<Enemy>().GetDamage(gunDamage);
                    }
                    objectToAffect = null;
                    // Emptied so the next shot starts with no hits.
                    hitList.Clear();
                }
                else
                {
                    // The railgun sound plays for every non-collidable beam shot, before the hit
                    // check, so it sounds even on a miss.
                    if (SoundManager.instance != null)
                            SoundManager.instance.DoRailGun(); 
                    if (hitList.Count == 0)
                    {
                        return;
                    }

                    // When a deflector is on the ray, the nearest one redirects the railgun beam.
                    // Only enemies nearer to the vehicle than it are damaged. For example, a
                    // deflector at 6 with enemies at 4 and 9 damages only the one at 4.
                    if (myVehicle.gunType == GameClasses.gunTypes.RailGun && gameManager.DeflectorPresent == true)
                    {
                        List<GameObject> deflectList = new List<GameObject>(); 
                        foreach (GameObject go in hitList)
                        {
                            // Entries can be destroyed or deactivated between collection and use,
                            // so each is checked before it is used.
                            if (go != null && go.activeInHierarchy == true && go.GetComponent<Enemy>().thisUnit.specialFunction == EnemyManager.SpecialFunction.DeflectEnergy)
                            {
                                deflectList.Add(go);
                            }
                        }
                        if (deflectList.Count > 0)
                        {
                            GameObject deflectTarget = deflectList[0];
                            float dist = Vector3.Distance(gameObject.transform.position, deflectTarget.transform.position);

                            // The nearest deflector on the ray takes the beam.
                            if (deflectList.Count > 1)
                            {
                                for (int i = 1; i < deflectList.Count; i++)
                                {
                                    if (Vector3.Distance(gameObject.transform.position, deflectList[i].transform.position) < dist)
                                    {
                                        deflectTarget = deflectList[i];
                                        dist = Vector3.Distance(gameObject.transform.position, deflectTarget.transform.position);
                                    }
                                }
                            }
                            float hitDistance = 0;
                            deflectTarget.collider.bounds.IntersectRay(ray, out hitDistance);
                            deflectTarget.GetComponent<Enemy>().DeflectBeam(Turret.transform.right, ray.GetPoint(hitDistance), this);

                            // Keeps Update from stretching the line past the deflector until the
                            // next shot.
                            railgunDeflect = true;
                            lineRenderer.SetPosition(1, ray.GetPoint(hitDistance)); 
                            foreach (GameObject go in hitList)
                            {
                                if (go != null && go.activeInHierarchy == true && Vector3.Distance(gameObject.transform.position, go.transform.position) < dist)
                                {
                                    go.GetComponent<Enemy>().GetDamage(gunDamage);
                                }
                            }
                        }
                        else
                        {
                            foreach (GameObject go in hitList)
                            {
                                if (go != null && go.activeInHierarchy == true)
                                {
                                    go.GetComponent<Enemy>().GetDamage(gunDamage);
                                }
                            }
                        }
                        hitList.Clear();
                    }
                    else
                    {
                        foreach (GameObject go in hitList)
                        {
                            if (go != null && go.activeInHierarchy == true)
                            {
                                go.GetComponent<Enemy>().GetDamage(gunDamage);
                            }
                        }
                    }
                    hitList.Clear();
                }
            }
            else
            {
                // Projectile guns aim at the mouse, using the screen-space offset from the turret.
                // Splash is half the gun damage. Non-rockets get the start, target and
                // placeInLine, while rockets only play their sound.
                GameObject proj = Instantiate(myVehicle.myGun.projectile, Turret.transform.position, Quaternion.identity) as GameObject;
                gameManager.ProjectileList.Add(proj);
                Projectile script = proj.GetComponent<Projectile>();
                Vector2 screenPos = Camera.main.WorldToScreenPoint(Turret.transform.position);
                script.direction = Input.mousePosition - new Vector3(screenPos.x, screenPos.y, 0.0f);
                script.speed = myVehicle.myGun.projectileSpeed;
                script.lifeTime = myVehicle.myGun.lifeTime;
                script.damage = gunDamage;
                script.splash = gunDamage / 2;
                script.SetRotation();
                if (script.isRocket == false)
                    script.setProjectile(Turret.transform.position, Input.mousePosition, placeInLine);
                else if (SoundManager.instance != null)
                    SoundManager.instance.DoRocketLauncher(); 

                script.gameObject.layer = LayerMask.NameToLayer("PlayerProjectile");
            }
        }
    }

    IEnumerator ShowLine(float lifeTime)
    {
        lineRenderer.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        lineRenderer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Used to tell the player which vehicle it is and sets the realated values
    /// </summary>
    private void GetVehicle(GameClasses.Vehicle _thisVehicle)
    {
        // myVehicle must be assigned first, because the three calls below read and fill it.
        myVehicle = _thisVehicle;
        SetSprites();
        GetGun();
        GetSpecial();
    }

    /// <summary>
    /// Used to set the correct sprite and turret location
    /// </summary>
    void SetSprites()
    {
        // The sprite texture is chosen by CarID and the armor upgrade count minus 1, so armor
        // upgrades change the look.
        spritePlane.renderer.material.mainTexture = gameManager.levelData.CarMaterials[myVehicle.CarID].variableStates[myVehicle.myUpgrades.armorUpgradeCount - 1];
        string Name = string.Empty;
        // The first matching name wins; for example, a name containing both "Car" and "Truck" uses
        // "Car".
        if (myVehicle.vehicleName.Contains("Car") == true)
        {
            Name = "Car";
        }
        else if (myVehicle.vehicleName.Contains("Pickup") == true)
        {
            Name = "Pickup";
        }
        else if (myVehicle.vehicleName.Contains("FourbyFour") == true)
        { 
            Name = "Fourbyfour";
        }
        else if (myVehicle.vehicleName.Contains("Bus") == true)
        {
            Name = "Schoolbus";
        }
        else if (myVehicle.vehicleName.Contains("Truck") == true)
        {
            Name = "Truck";
        }

        // Moves the turret to the marker for this vehicle body under VariableLocations.
        Turret.transform.position = transform.FindChild("VariableLocations").FindChild(Name).FindChild("Turret").transform.position;
    }

    void GetSpecial()
    {
        myVehicle.mySpecial = gameClasses.GetSpecial(myVehicle.specialType);

        // For example, cooldown 9 at place 2 gives -9 - 6 = -15. Update's check (-15 + 9 <
        // Time.time) then already passes at time zero.
        specialTime = myVehicle.mySpecial.cooldown * -1 + (myVehicle.mySpecial.cooldown / 3) * placeInLine * -1;
        if (myVehicle.myUpgrades.hasAdjustableLoadout)
        {
            specialAmount = myVehicle.myUpgrades.AdjustableSpecialUpgradeCount[(int)myVehicle.specialType];
        }
        else
        {
            specialAmount = myVehicle.myUpgrades.specialUpgradeCount;
        }
        // Called last, once mySpecial and specialAmount are both set.
        specialButton.SetButton(this);
    }

    void GetGun()
    {
        myVehicle.myGun = gameClasses.GetGun(myVehicle.gunType);
        turretPlane.GetComponent<SpriteRenderer>().sprite = gameManager.levelData.WeaponSprites[(int)myVehicle.gunType];
        // For example, frequency 0.6 at place 2 starts at -0.4, so the first shot comes after 1.0
        // s instead of 0.6 s.
        weaponTime = -(myVehicle.myGun.frequency / 3) * placeInLine;
        if (myVehicle.myGun.shootsProjectiles == false)
        {
            lineRenderer.material = myVehicle.myGun.LineRendererMaterial; 
            lineRenderer.SetPosition(0, new Vector3(Muzzle.transform.position.x, Muzzle.transform.position.y, -0.001f));
            // The width scales linearly; lineThickness 2 gives 0.24.
            lineRenderer.SetWidth(0.12f * myVehicle.myGun.lineThickness, 0.12f * myVehicle.myGun.lineThickness);
            if (myVehicle.gunType == GameClasses.gunTypes.RailGun)
            {
                // Railgun lines stay hidden until ShowLine. The sprite animation is turned off for
                // railgun and laser, leaving it on only for other beam guns.
                lineRenderer.gameObject.SetActive(false);
                lineRenderer.GetComponent<MySpriteAnimation>().enabled = false;
            }
            else if (myVehicle.gunType == GameClasses.gunTypes.Laser)
            {
                lineRenderer.GetComponent<MySpriteAnimation>().enabled = false;
            }
        }
        else
        {
            // Projectile guns never show the line.
            lineRenderer.gameObject.SetActive(false);
        }
    }
}
