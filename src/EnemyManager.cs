/*
 * Holds one inspector-configured EnemyUnit per enemy type and spawns those units on the schedule
 * kept in the GameManager's current level. Each frame Update checks the first pending timeline
 * entry and, once its time has passed, starts the SpawnEnemySet coroutine for it. That coroutine
 * resolves the enum to an EnemyUnit through GetEnemy and calls SpawnEnemy, which picks a boss,
 * ground or air position and hands the unit to the prefab pool manager. SetUnit binds a pooled
 * instance's Enemy component to its unit, copies the game's current speed modifier and EMP state
 * onto it, and records the object in CurrentEnemies. GetDifficulty is a static per-type number
 * table that needs no instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {

    /// <summary>
    /// Settings for one enemy type, edited in the inspector. GetEnemy returns the manager's field
    /// itself rather than a copy, so any write through the returned object changes what every later
    /// spawn of that type reads.
    /// </summary>
    [System.Serializable]
	public class EnemyUnit
	{
		public float health;
		public float damage;
        public float shootFrequency;
        public float shootDelay;
        /// <summary>
        /// Runtime-only timestamp that Unity does not save with the scene; each play session starts
        /// it at -100, well before a level time of zero.
        /// </summary>
        [System.NonSerialized]
        public float lastShotTime = -100;
        public bool shootsProjectiles;
        public int projectileSpeed;
        public GameObject projectile;
        public Material LineRendererMaterial;
        public float rewardModifier;
		public bool canFly;
        public bool spawnsRight;
        /// <summary>
        /// Runtime-only like lastShotTime, so its value is never kept in the scene or prefab data.
        /// </summary>
        [System.NonSerialized]
        public float spawnTime;
        public bool isAddition;
        public bool hasChild;
        public bool canMove =true;
        public float speed;
        /// <summary>
        /// SpawnEnemy reads only specialFunction, and only to test for BossTank, which selects the
        /// boss spawn point.
        /// </summary>
        public SpecialFunction specialFunction;
        public SpecialFunction specialFunctionSecond;
        public float specialAmount;
        public float specialFrequency;
        public float specialDelay;
        public float specialTickAmount;
        [System.NonSerialized]
        public float lastSpecialTime = -100;
        public ParticleSystem specialEffect;
        /// <summary>
        /// SpawnEnemy sets this to false on the shared entry before every spawn it places itself.
        /// </summary>
        public bool clone;
        public GameObject prefab;
        public GameObject destroyEffect;
	}

    /// <summary>
    /// BossTank here is a placement rule as well as a behaviour: any unit with this special
    /// function spawns at BossSpawn, not at the ground or air markers.
    /// </summary>
    public enum SpecialFunction {
        None,
        SpawnEnemies,
        Shield,
        Healing,
        BossTank,
        Creeper,
        Nuke,
        DropWall,
        DeflectProjectiles,
        DeflectEnergy,
        JamElectronics,
        SpawnEnemies2,
        MultipleProjectiles
    }
		
    /// <summary>
    /// Each value is resolved by GetEnemy to the field of the same name. Unity stores enum fields
    /// such as EnemySpawn.enemyType as their integer value, so inserting a value in the middle
    /// shifts every later type in saved timelines; adding a type needs a field, a GetEnemy branch
    /// and, for a nonzero result, a GetDifficulty branch.
    /// </summary>
    public enum EnemiesEnum {
        Soldier,
        Jetpack,
        Jetpack2,
        Truck,
        Helicopter,
        Apache,
        Transport,
        Monstertruck,
        Pickup,
        Pickup2,
        Pickup3,
        Tank,
        MonsterTruckShield,
        BossTank,
        Airfighter,
        ArmoredVehicleMachinegun,
        ArmoredVehicleRockets,
        MissileTruckLaser,
        MissileTruckRockets,
        BatteryTruckLaser,
        BatteryTruckRockets,
        JetfighterLaser,
        JetfighterRockets,
        JeepMachinegun,
        JeepGrenadelauncher,
        Tank2,
        BossRobot,
        Buggy,
        SoldierLaser,
        TransportHelicopter,
        MonstertruckNuke,
        JeepLaser,
        Robot,
        JetfighterRed,
        BossArmRobot,
        Buggy2,
        Jetpack3,
        ArmoredVehicleMachinegun2,
        Truck2,
        Apache2,
        Pickup4,
        BatteryTruckLaser2,
        JeepMachinegun2,
        Soldier3,
        MissileTruckRockets2,
        BossSolarTruck,
        BossSolarPanel,
        Tank3,
        Airfighter2,
        Robot2,
        Transport2,
        Monstertruck2,
        ArmRobot,
        Helicopter2,
        SolarRobot,
        JetfighterLaser2,
        BossTerminator,
        SolarRobotPanel
    }

    public Transform EnemyContainer;
    public Transform ProjectileContainer;
    public EnemyUnit Soldier;
    public EnemyUnit Jetpack;
    public EnemyUnit Jetpack2;
    public EnemyUnit Truck;
    public EnemyUnit Helicopter;
    public EnemyUnit Apache;
    public EnemyUnit Transport;
    public EnemyUnit Monstertruck;
    public EnemyUnit Pickup;
    public EnemyUnit Pickup2;
    public EnemyUnit Pickup3;
    public EnemyUnit Tank;
    public EnemyUnit MonsterTruckShield;
    public EnemyUnit BossTank;
    public EnemyUnit Airfighter;
    public EnemyUnit ArmoredVehicleMachinegun;
    public EnemyUnit ArmoredVehicleRockets;
    public EnemyUnit MissileTruckLaser;
    public EnemyUnit MissileTruckRockets;
    public EnemyUnit BatteryTruckLaser;
    public EnemyUnit BatteryTruckRockets;
    public EnemyUnit JetfighterLaser;
    public EnemyUnit JetfighterRockets;
    public EnemyUnit BossRobot;
    public EnemyUnit JeepMachinegun;
    public EnemyUnit JeepGrenadelauncher;
    public EnemyUnit Tank2;
    public EnemyUnit Buggy;
    public EnemyUnit SoldierLaser;
    public EnemyUnit TransportHelicopter;
    public EnemyUnit MonstertruckNuke;
    public EnemyUnit JeepLaser;
    public EnemyUnit Robot;
    public EnemyUnit JetfighterRed;
    public EnemyUnit BossArmRobot;
    public EnemyUnit Buggy2;
    public EnemyUnit Jetpack3;
    public EnemyUnit ArmoredVehicleMachinegun2;
    public EnemyUnit Truck2;
    public EnemyUnit Apache2;
    public EnemyUnit Pickup4;
    public EnemyUnit BatteryTruckLaser2;
    public EnemyUnit JeepMachinegun2;
    public EnemyUnit Soldier3;
    public EnemyUnit MissileTruckRockets2;
    public EnemyUnit BossSolarTruck;
    public EnemyUnit BossSolarPanel;
    public EnemyUnit Tank3;
    public EnemyUnit Airfighter2;
    public EnemyUnit Robot2;
    public EnemyUnit Transport2;
    public EnemyUnit Monstertruck2;
    public EnemyUnit ArmRobot;
    public EnemyUnit Helicopter2;
    public EnemyUnit SolarRobot;
    public EnemyUnit JetfighterLaser2;
    public EnemyUnit BossTerminator;
    public EnemyUnit SolarRobotPanel;
    /// <summary>
    /// Scene markers whose positions give spawn coordinates; SpawnEnemy reads GroundSpawn,
    /// BossSpawn and the two air spawn ranges.
    /// </summary>
    public Transform GroundSpawn;
    public Transform GroundMax;
    public Transform GroundMin;
    public Transform AirSpawnMin;
    public Transform AirSpawnMax;
    public Transform AirTopLeft;
    public Transform AirBotRight;
    public Transform UAVSpawn;
    public Transform UAVTopLeft;
    public Transform UAVBotRight;
    public Transform AirLeftSpawnMax;
    public Transform AirLeftSpawnMin;
    public Transform AirLeftBotRight;
    public Transform AirLeftTopLeft;
    public Transform BossSpawn;
    public Transform BossPosition;

    [System.NonSerialized]
    public List<EnemyUnit> CurrentEnemiesOnGround = new List<EnemyUnit>();
    [System.NonSerialized]
    public List<EnemyUnit> CurrentEnemiesInAir = new List<EnemyUnit>();

    /// <summary>
    /// Found in Start and then dereferenced without a null check by Update, SpawnEnemySet and
    /// SetUnit, so a GameManager must exist in the scene.
    /// </summary>
    private GameManager gameManager;
	// Use this for initialization
	public void Start () {
		// Unity calls Start before this object's first Update, so the lookup is done before Update
		// reads gameManager.
		gameManager = FindObjectOfType (typeof(GameManager)) as GameManager;
        CurrentEnemies.Clear();
	}

    /// <summary>
    /// Checks each type in turn and returns the first match; the result is the shared configuration
    /// object, not a new unit.
    /// </summary>
    public EnemyUnit GetEnemy(EnemiesEnum enemyToFind) {
        if (enemyToFind == EnemiesEnum.Soldier)
        {
            return Soldier;
        }
        if (enemyToFind == EnemiesEnum.Jetpack)
        {
            return Jetpack;
        }
        if (enemyToFind == EnemiesEnum.Jetpack2)
        {
            return Jetpack2;
        }
        if (enemyToFind == EnemiesEnum.Truck)
        {
            return Truck;
        }
        if (enemyToFind == EnemiesEnum.Helicopter)
        {
            return Helicopter;
        }
        if (enemyToFind == EnemiesEnum.Apache)
        {
            return Apache;
        }
        if (enemyToFind == EnemiesEnum.Transport)
        {
            return Transport;
        }
        if (enemyToFind == EnemiesEnum.Monstertruck)
        {
            return Monstertruck;
        }
        if (enemyToFind == EnemiesEnum.Pickup)
        {
            return Pickup;
        }
        if (enemyToFind == EnemiesEnum.Pickup2)
        {
            return Pickup2;
        }
        if (enemyToFind == EnemiesEnum.Pickup3)
        {
            return Pickup3;
        }
        if (enemyToFind == EnemiesEnum.Tank)
        {
            return Tank;
        }

        if (enemyToFind == EnemiesEnum.MonsterTruckShield)
        {
            return MonsterTruckShield;
        }
        if (enemyToFind == EnemiesEnum.BossTank)
        {
            return BossTank;
        }
        if (enemyToFind == EnemiesEnum.Airfighter)
        {
            return Airfighter;
        }
        if (enemyToFind == EnemiesEnum.ArmoredVehicleMachinegun)
        {
            return ArmoredVehicleMachinegun;
        }
        if (enemyToFind == EnemiesEnum.ArmoredVehicleRockets)
        {
            return ArmoredVehicleRockets;
        }
        if (enemyToFind == EnemiesEnum.MissileTruckLaser)
        {
            return MissileTruckLaser;
        }
        if (enemyToFind == EnemiesEnum.MissileTruckRockets)
        {
            return MissileTruckRockets;
        }
        if (enemyToFind == EnemiesEnum.BatteryTruckLaser)
        {
            return BatteryTruckLaser;
        }
        if (enemyToFind == EnemiesEnum.BatteryTruckRockets)
        {
            return BatteryTruckRockets;
        }
        if (enemyToFind == EnemiesEnum.JetfighterLaser)
        {
            return JetfighterLaser;
        }
        if (enemyToFind == EnemiesEnum.JetfighterRockets)
        {
            return JetfighterRockets;
        }
        if (enemyToFind == EnemiesEnum.BossRobot) {
            return BossRobot;
        }
        if (enemyToFind == EnemiesEnum.JeepMachinegun) {
            return JeepMachinegun;
        }
        if (enemyToFind == EnemiesEnum.JeepGrenadelauncher) {
            return JeepGrenadelauncher;
        }
        if (enemyToFind == EnemiesEnum.Tank2) {
            return Tank2;
        }
        if (enemyToFind == EnemiesEnum.Buggy) {
            return Buggy;
        }
        if (enemyToFind == EnemiesEnum.SoldierLaser) {
            return SoldierLaser;
        }
        if (enemyToFind == EnemiesEnum.TransportHelicopter) {
            return TransportHelicopter;
        }
        if (enemyToFind == EnemiesEnum.MonstertruckNuke) {
            return MonstertruckNuke;
        }
        if (enemyToFind == EnemiesEnum.JeepLaser) {
            return JeepLaser;
        }
        if (enemyToFind == EnemiesEnum.Robot) {
			return Robot;
		}
		if (enemyToFind == EnemiesEnum.JetfighterRed) {
			return JetfighterRed;
		}
		if (enemyToFind == EnemiesEnum.BossArmRobot) {
			return BossArmRobot;
		}
		if (enemyToFind == EnemiesEnum.Buggy2) {
			return Buggy2;
		}
		if (enemyToFind == EnemiesEnum.Jetpack3) {
			return Jetpack3;
		}
		if (enemyToFind == EnemiesEnum.ArmoredVehicleMachinegun2) {
			return ArmoredVehicleMachinegun2;
		}
		if (enemyToFind == EnemiesEnum.Truck2) {
			return Truck2;
		}
		if (enemyToFind == EnemiesEnum.Apache2) {
			return Apache2;
		}
		if (enemyToFind == EnemiesEnum.Pickup4) {
			return Pickup4;
		}
		if (enemyToFind == EnemiesEnum.BatteryTruckLaser2) {
			return BatteryTruckLaser2;
		}
		if (enemyToFind == EnemiesEnum.JeepMachinegun2) {
			return JeepMachinegun2;
		}
		if (enemyToFind == EnemiesEnum.Soldier3) {
			return Soldier3;
		}
		if (enemyToFind == EnemiesEnum.MissileTruckRockets2) {
			return MissileTruckRockets2;
		}
		if (enemyToFind == EnemiesEnum.BossSolarTruck) {
			return BossSolarTruck;
		}
		if (enemyToFind == EnemiesEnum.BossSolarPanel) {
			return BossSolarPanel;
		}
		if (enemyToFind == EnemiesEnum.Tank3) {
			return Tank3;
		}
		if (enemyToFind == EnemiesEnum.Airfighter2) {
			return Airfighter2;
		}
		if (enemyToFind == EnemiesEnum.Robot2) {
			return Robot2;
		}
		if (enemyToFind == EnemiesEnum.Transport2) {
			return Transport2;
		}
		if (enemyToFind == EnemiesEnum.Monstertruck2) {
			return Monstertruck2;
		}
		if (enemyToFind == EnemiesEnum.ArmRobot) {
			return ArmRobot;
		}
		if (enemyToFind == EnemiesEnum.Helicopter2) {
			return Helicopter2;
		}
		if (enemyToFind == EnemiesEnum.SolarRobot) {
			return SolarRobot;
		}
		if (enemyToFind == EnemiesEnum.JetfighterLaser2) {
			return JetfighterLaser2;
		}
		if (enemyToFind == EnemiesEnum.BossTerminator) {
			return BossTerminator;
		}
		if (enemyToFind == EnemiesEnum.SolarRobotPanel) {
			return SolarRobotPanel;
		}
		// Only a value outside the enum reaches this line.
		return null;
    }

	/// <summary>
	/// Static, so callers need no EnemyManager instance. Most consecutive entries grow by about 1.5
	/// times, for example Soldier 1, Jetpack 1.5, Jetpack2 2.25, Truck 3.38, Helicopter 5.
	/// MonsterTruckShield, BossTank, BossRobot, BossArmRobot, BossSolarTruck, BossSolarPanel,
	/// BossTerminator and SolarRobotPanel have no branch and fall through to 0.
	/// </summary>
	public static float GetDifficulty (EnemiesEnum enemyToFind) {
		if (enemyToFind == EnemiesEnum.Soldier)
		{
			return 1;
		}
		if (enemyToFind == EnemiesEnum.Jetpack)
		{
			return 1.5f;
		}
		if (enemyToFind == EnemiesEnum.Jetpack2)
		{
			return 2.25f;
		}
		if (enemyToFind == EnemiesEnum.Truck)
		{
			return 3.38f;
		}
		if (enemyToFind == EnemiesEnum.Helicopter)
		{
			return 5f;
		}
		if (enemyToFind == EnemiesEnum.Apache)
		{
			return 7.5f;
		}
		if (enemyToFind == EnemiesEnum.Transport)
		{
			return 11.25f;
		}
		if (enemyToFind == EnemiesEnum.Monstertruck)
		{
			return 16.87f;
		}
		if (enemyToFind == EnemiesEnum.Pickup)
		{
			return 25.30f;
		}
		if (enemyToFind == EnemiesEnum.Pickup2)
		{
			return 37.50f;
		}
		if (enemyToFind == EnemiesEnum.Pickup3)
		{
			return 56.25f;
		}
		if (enemyToFind == EnemiesEnum.Tank)
		{
			return 84.38f;
		}
		if (enemyToFind == EnemiesEnum.Airfighter)
		{
			return 126.56f;
		}
		if (enemyToFind == EnemiesEnum.ArmoredVehicleMachinegun)
		{
			return 189.84f;
		}
		if (enemyToFind == EnemiesEnum.ArmoredVehicleRockets)
		{
			return 284.76f;
		}
		if (enemyToFind == EnemiesEnum.MissileTruckLaser)
		{
			return 427.14f;
		}
		if (enemyToFind == EnemiesEnum.MissileTruckRockets)
		{
			return 640.72f;
		}
		if (enemyToFind == EnemiesEnum.BatteryTruckLaser)
		{
			return 961.08f;
		}
		if (enemyToFind == EnemiesEnum.BatteryTruckRockets)
		{
			return 1441.62f;
		}
		if (enemyToFind == EnemiesEnum.JetfighterLaser)
		{
			return 2162.43f;
		}
		if (enemyToFind == EnemiesEnum.JetfighterRockets)
		{
			return 3243.65f;
		}
		if (enemyToFind == EnemiesEnum.JeepMachinegun) {
			return 4865.48f;
		}
		if (enemyToFind == EnemiesEnum.JeepGrenadelauncher) {
			return 7298.23f;
		}
		if (enemyToFind == EnemiesEnum.Tank2) {
			return 10947.34f;
		}
		if (enemyToFind == EnemiesEnum.Buggy) {
			return 16421.02f;
		}
		if (enemyToFind == EnemiesEnum.SoldierLaser) {
			return 24631.53f;
		}
		if (enemyToFind == EnemiesEnum.TransportHelicopter) {
			return 36947.297f;
		}
		if (enemyToFind == EnemiesEnum.MonstertruckNuke) {
			return 55420.941f;
		}
		if (enemyToFind == EnemiesEnum.JeepLaser) {
			return 83131.414f;
		}
		if (enemyToFind == EnemiesEnum.Robot) {
			return 124697.117f;
		}
		if (enemyToFind == EnemiesEnum.JetfighterRed) {
			return 187045.688f;
		}
		if (enemyToFind == EnemiesEnum.Buggy2) {
			return 280568.531f;
		}
		if (enemyToFind == EnemiesEnum.Jetpack3) {
			// Entries from here on exceed the range a float holds exactly as an integer, so each
			// literal is stored as the nearest representable float.
			return 22445460f;
		}
		if (enemyToFind == EnemiesEnum.ArmoredVehicleMachinegun2) {
			return 33668190f;
		}
		if (enemyToFind == EnemiesEnum.Truck2) {
			return 50502290f;
		}
		if (enemyToFind == EnemiesEnum.Apache2) {
			return 75753430f;
		}
		if (enemyToFind == EnemiesEnum.Pickup4) {
			return 113630200f;
		}
		if (enemyToFind == EnemiesEnum.BatteryTruckLaser2) {
			return 170445200f;
		}
		if (enemyToFind == EnemiesEnum.JeepMachinegun2) {
			return 639169500f;
		}
		if (enemyToFind == EnemiesEnum.Soldier3) {
			return 958754176f;
		}
		if (enemyToFind == EnemiesEnum.MissileTruckRockets2) {
			return 1438131000f;
		}
		if (enemyToFind == EnemiesEnum.Tank3) {
			return 2157197000f;
		}
		if (enemyToFind == EnemiesEnum.Airfighter2) {
			return 3235795000f;
		}
		if (enemyToFind == EnemiesEnum.Robot2) {
			return 4853692928f;
		}
		if (enemyToFind == EnemiesEnum.Transport2) {
			return 7280540000f;
		}
		if (enemyToFind == EnemiesEnum.Monstertruck2) {
			return 10920810000f;
		}
		if (enemyToFind == EnemiesEnum.ArmRobot) {
			return 16381210000f;
		}
		if (enemyToFind == EnemiesEnum.Helicopter2) {
			return 24571820000f;
		}
		if (enemyToFind == EnemiesEnum.SolarRobot) {
			return 54857728000f;
		}
		if (enemyToFind == EnemiesEnum.JetfighterLaser2) {
			return 55286600000f;
		}
		// Reached by every type without its own branch above, listed at the head of the method.
		return 0f;
	}

    /// <summary>
    /// Spawns one unit, waits delay seconds, then counts down. With amount 3 and delay 2 it spawns
    /// at 0, 2 and 4 seconds and ends after the third wait at 6. An amount of 0 or less spawns
    /// nothing. If the game ends during a wait, that pass still decrements before the loop exits.
    /// </summary>
    public IEnumerator SpawnEnemySet(EnemySpawn unitSet) {
        while (!gameManager.gameEnded && unitSet.amount > 0) {
            // Looked up on every pass, so each spawn reads the same shared EnemyUnit entry.
            EnemyUnit unitToSpawn = GetEnemy(unitSet.enemyType);
            SpawnEnemy(unitToSpawn);
            yield return new WaitForSeconds(unitSet.delay);
            // EnemySpawn is a class, so this decrement changes the very object taken from the
            // level's timeline, not a copy.
            unitSet.amount--;
        }
        yield break;
    }

    [System.Serializable]
    public class EnemySpawn {
        public EnemiesEnum enemyType;
        public int amount;
        public float delay;
        /// <summary>
        /// Seconds after the level start; Update adds gameManager.frozenTimer to it before
        /// comparing.
        /// </summary>
        public float time;
    }

    // Update is called once per frame
    void Update () {
        // Only index 0 is examined, so the timeline must be sorted by time and at most one set
        // starts per frame. Example: time 10, frozenTimer 3, LevelStartTime 5 starts the set once
        // Time.timeSinceLevelLoad passes 18. A larger frozenTimer pushes every pending entry later
        // by the same amount.
        if (!gameManager.gameEnded && gameManager.currentLevel.EnemyTimeLine.Count > 0 && gameManager.currentLevel.EnemyTimeLine[0].time + gameManager.frozenTimer < Time.timeSinceLevelLoad - gameManager.LevelStartTime) {
            // The string overload of StartCoroutine passes the single argument and lets the
            // running sets be stopped by name.
            StartCoroutine("SpawnEnemySet", gameManager.currentLevel.EnemyTimeLine[0]);
            // Removing the entry after starting it keeps the same set from starting again on the
            // next frame.
            gameManager.currentLevel.EnemyTimeLine.RemoveAt(0);
        }
	}

    /// <summary>
    /// Chooses the spawn point from the unit's flags. Boss units are placed first, then ground
    /// units, then flyers on the right or left side. The resulting position goes to the pool
    /// through the two-argument overload.
    /// </summary>
    public void SpawnEnemy(EnemyUnit unitToSpawn) {
        Vector3 spawnPosition = Vector3.zero;
        unitToSpawn.clone = false;

        // The boss check comes before canFly, so a flying boss still starts at BossSpawn's x and
        // not in an air range.
        if (unitToSpawn.specialFunction == SpecialFunction.BossTank) {
            if (unitToSpawn.canFly)
            {
                // A flying boss keeps the prefab's own height and depth and takes only the x of
                // BossSpawn.
                spawnPosition = new Vector3(BossSpawn.position.x, unitToSpawn.prefab.transform.position.y, unitToSpawn.prefab.transform.position.z);
            }
            else
            {
                spawnPosition = BossSpawn.position;
            }
        } else if (!unitToSpawn.canFly) {
            // Ground units use the prefab's own height so units of different sizes stand on the
            // same ground.
            spawnPosition = new Vector3(GroundSpawn.position.x,unitToSpawn.prefab.transform.position.y,GroundSpawn.position.z);
        } else if (unitToSpawn.canFly) {
            if (unitToSpawn.spawnsRight) {
                // Random.Range with floats may return either bound, so the height lies anywhere
                // from AirSpawnMin to AirSpawnMax inclusive.
                spawnPosition = new Vector3(AirSpawnMax.position.x,Random.Range(AirSpawnMin.position.y,AirSpawnMax.position.y), AirSpawnMax.position.z);
            } else {
                // Left-side flyers are raised by half the height of the prefab's BoxCollider. With
                // a range of 2 to 6 and a collider 1 high, y falls between 2.5 and 6.5. The prefab
                // must carry a BoxCollider for this line to run.
                spawnPosition = new Vector3(AirLeftSpawnMax.position.x,Random.Range(AirLeftSpawnMin.position.y,AirLeftSpawnMax.position.y) + unitToSpawn.prefab.GetComponent<BoxCollider>().size.y/2, AirLeftSpawnMax.position.z);
            }
        }
        SpawnEnemy(unitToSpawn, spawnPosition);
    }

    public void SpawnEnemy (EnemyUnit unitToSpawn, Vector3 spawnPosition)
    {
        // Placement and instancing belong to the prefab pool manager; this overload also lets
        // callers supply an exact position.
        gameManager.prefabPoolManager.spawnEnemy(unitToSpawn, spawnPosition);
    }

    /// <summary>
    /// Gives a spawned instance its unit data and current game modifiers. The instance must carry
    /// an Enemy component, or the next calls fail.
    /// </summary>
    public void SetUnit(EnemyUnit unitToSpawn, Transform instance)
    {
        Enemy enemy = instance.gameObject.GetComponent<Enemy>();
        enemy.SetUnit(unitToSpawn, this, instance);
        // The modifier is copied once at this point, so a later change in the GameManager does not
        // reach enemies already set up here.
        enemy.speedModifier = gameManager.currentSpeedModifier;
        // An enemy set up while an EMP is active starts disabled.
        enemy.disabled = gameManager.EMPActive;
        CurrentEnemies.Add(instance.gameObject);
    }

    /// <summary>
    /// Every object passed through SetUnit, as GameObjects; Start empties it when this component
    /// starts.
    /// </summary>
    public List<GameObject> CurrentEnemies = new List<GameObject>();
}
