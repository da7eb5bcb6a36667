/*
 * Drives one pooled enemy. SetUnit copies an EnemyUnit template into a private copy, resets
 * leftover state, picks a movement goal and a target player, and starts any special; Update does
 * nothing until then, and afterwards moves the enemy, fires, runs specials, regenerates shield and
 * deflects projectiles. Damage runs GetDamage, checkShield, GetImmediateDamage, then Destruct,
 * which may first run a second special (Nuke or DropWall) before DestructImmediate returns the
 * enemy to the pool. One lineRenderer is shared by beam shots, healing, projectile deflection and
 * reflected beams, and startTime is shared by movement and the deflect coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameClasses;
using KGFUtils.Settings;

public class Enemy : MonoBehaviour {

	/// <summary>
	/// Heal reads this to skip MonsterTruckShield enemies as healing targets.
	/// </summary>
	public EnemyManager.EnemiesEnum myType;
	/// <summary>
	/// Per-instance copy filled by SetUnit; health, lastShotTime and lastSpecialTime change here
	/// and leave the manager's template untouched.
	/// </summary>
	public EnemyManager.EnemyUnit thisUnit;
	public Transform currentInstance;
	/// <summary>
	/// Goal for MoveUnit, set by getMovePosition, getRandomMovementPosition or the DropWall branch
	/// of DoSecondSpecial.
	/// </summary>
	Vector3 targetPosition;
	bool reachedPosition;
	/// <summary>
	/// MoveUnit uses both to grow its step over time; shootPlayerProjectile also overwrites
	/// startTime.
	/// </summary>
	float startTime, journeyLength;
	/// <summary>
	/// disabled stops Fire, specials and shield use. doingOneShotSpecial is set once a second
	/// special starts, so the next Destruct goes straight to DestructImmediate.
	/// </summary>
	public bool disabled, doingOneShotSpecial;

	public Transform firePosition, specialFirePosition;
	public GameManager gameManager;
	EnemyManager enemyManager;
	Enemy mostDamagedEnemy;
	/// <summary>
	/// Absorbs damage before health, but only for Shield units; starts at specialAmount.
	/// </summary>
	public float shield;
	bool lineRendererSet;
	public LineRenderer lineRenderer;
	public Player player;
	public GameObject sprite, attachedWeapon;
	float smooth = 5.0f;
	/// <summary>
	/// unitSet gates all of Update; deflecting keeps more than one deflect coroutine from running.
	/// </summary>
	bool unitSet, clone, deflecting;
	/// <summary>
	/// Divides the shoot and special intervals and multiplies movement; with 2, a shootFrequency of
	/// 1 fires every 0.5 s.
	/// </summary>
	public float speedModifier = 1;
	/// <summary>
	/// Captured from the copied health in SetUnit; Heal caps healing at this value and uses it for
	/// the damage percentage.
	/// </summary>
	[System.NonSerialized] public float maxHealth;
	public GameObject spriteAnimationPlane;

	/// <summary>
	/// Starting at -5 means the first GotHit always passes its 0.1 s throttle.
	/// </summary>
	private float lastDamaged = -5, lineStartTime = -5;

	public void Start () {
		gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
	}

	/// <summary>
	/// Resets the tint so a pooled enemy does not reappear red or green from a flash that never
	/// finished.
	/// </summary>
	public void OnEnable () {
		sprite.renderer.material.color = Color.white;
		if (attachedWeapon != null && attachedWeapon.renderer != null) attachedWeapon.renderer.material.color = Color.white;
	}

	/// <summary>
	/// Must run before Update has any effect. firePosition is looked up before GetTarget because
	/// SetLineRenderer reads it.
	/// </summary>
	public void SetUnit (EnemyManager.EnemyUnit _thisUnit, EnemyManager _enemyManager, Transform instance){
		//This looks so stupid, but it needed a new instance of it, not an instance that changes along with the main instance

		thisUnit = new EnemyManager.EnemyUnit();
		// A pooled instance may come back with the flags, sprite and collider its last life left.
		doingOneShotSpecial = disabled = deflecting = false;
		sprite.SetActive(true);
		collider.enabled = true;
		
		thisUnit.health = _thisUnit.health;
		thisUnit.damage = _thisUnit.damage;
		thisUnit.shootFrequency = _thisUnit.shootFrequency;
		thisUnit.shootDelay = _thisUnit.shootDelay;
		thisUnit.shootsProjectiles = _thisUnit.shootsProjectiles;
		thisUnit.projectile = _thisUnit.projectile;
		thisUnit.projectileSpeed = _thisUnit.projectileSpeed;
		thisUnit.LineRendererMaterial = _thisUnit.LineRendererMaterial;
		
		thisUnit.rewardModifier = _thisUnit.rewardModifier;
		thisUnit.canFly = _thisUnit.canFly;
		thisUnit.spawnsRight = _thisUnit.spawnsRight;
		thisUnit.speed = _thisUnit.speed;
		thisUnit.specialFunction = _thisUnit.specialFunction;
		thisUnit.specialFunctionSecond = _thisUnit.specialFunctionSecond;

		thisUnit.specialAmount = _thisUnit.specialAmount;
		thisUnit.specialFrequency = _thisUnit.specialFrequency;
		thisUnit.specialDelay = _thisUnit.specialDelay;
		thisUnit.specialTickAmount = _thisUnit.specialTickAmount;

		thisUnit.clone = _thisUnit.clone;
		thisUnit.prefab = _thisUnit.prefab;
		thisUnit.destroyEffect = _thisUnit.destroyEffect;
		thisUnit.canMove = _thisUnit.canMove;
		thisUnit.isAddition = _thisUnit.isAddition;
		thisUnit.hasChild = _thisUnit.hasChild;

		// Both shootDelay and specialDelay count from this moment.
		thisUnit.spawnTime = Time.time;
		maxHealth = thisUnit.health;
		currentInstance = instance;

		// Random.Range with ints excludes the upper bound, so the suffix is 1 to 99.
		if (!thisUnit.isAddition) gameObject.name += Random.Range(1, 100).ToString();

		enemyManager = _enemyManager;
		gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		firePosition = transform.FindChild("FirePosition");
		specialFirePosition = transform.FindChild("SpecialFirePosition");

		SetSpecial();
		// Wandering units get a random goal. Fixed-path units with no wandering head to the
		// Creeper or boss position. Additions that cannot move stay where they were placed.
		if (thisUnit.canMove && thisUnit.speed > 0){ 
			getRandomMovementPosition();
		} else if (!thisUnit.isAddition){
			getMovePosition();
		}

		if (!thisUnit.isAddition) GetTarget();

		// Pairs with UnjamElectronics in DestructImmediate.
		if (thisUnit.specialFunction == EnemyManager.SpecialFunction.JamElectronics) {
			gameManager.JamElectronics();
		} else if (thisUnit.specialFunction == EnemyManager.SpecialFunction.DeflectEnergy) {
			gameManager.DeflectorPresent = true;
		}

		if (thisUnit.hasChild) {
			transform.FindChild("Shield").gameObject.SetActive(true);
		}

		unitSet = true;
	}

	/// <summary>
	/// Shield units start full and need a child named "SpecialEffect" with a ParticleSystem.
	/// </summary>
	public void SetSpecial (){
		if (thisUnit.specialFunction == EnemyManager.SpecialFunction.Shield) {
			shield = thisUnit.specialAmount;
			thisUnit.specialEffect = transform.FindChild("SpecialEffect").GetComponent<ParticleSystem>();
			thisUnit.specialEffect.Play();
		}
	}

	/// <summary>
	/// Player 1 is used without checking activeInHierarchy, unlike players 2 and 3.
	/// </summary>
	public void GetTarget () {
		//First find the target player, prioritizing player 3, then player 2 and lastly defaulting to player 1
		if (gameManager.player3 != null && gameManager.player3.gameObject.activeInHierarchy) {
			player = gameManager.player3;
		} else if (gameManager.player2 != null && gameManager.player2.gameObject.activeInHierarchy) {
			player = gameManager.player2;
		} else if (gameManager.player != null) {
			player = gameManager.player;
		} else {
			player = null;
		}

        if (player != null && thisUnit.damage > 0 && !thisUnit.shootsProjectiles) {
            SetLineRenderer();
        }
	}

	/// <summary>
	/// The line always ends inactive; positions and material are set only for beam units with a
	/// player. lineRendererSet marks that the child has been looked up.
	/// </summary>
	public void SetLineRenderer () {
		
		lineRenderer = transform.FindChild("LineRenderer").GetComponent<LineRenderer>();

		if (player != null && !thisUnit.shootsProjectiles) {
			lineRenderer.gameObject.SetActive(true);
			lineRenderer.SetPosition(0, firePosition.transform.position);
            lineRenderer.SetPosition(1, player.gameObject.transform.position);
			lineRenderer.material = thisUnit.LineRendererMaterial;
		}
		lineRenderer.gameObject.SetActive(false);
		lineRendererSet = true;
	}

	// Update is called once per frame
	public void Update (){
		// Movement arrival uses a 0.05 threshold. Wandering units pick a new goal, a Creeper
		// starts its second special once, and a falling DropWall re-enables its collider on
		// landing.
		if (unitSet) {
			if (thisUnit.speed > 0){ 
				MoveUnit();

				if (thisUnit.canMove && Vector3.Distance(transform.position, targetPosition) < .05f ){
					getRandomMovementPosition();
				} else if (!doingOneShotSpecial && thisUnit.specialFunction == EnemyManager.SpecialFunction.Creeper && Vector3.Distance(transform.position, targetPosition) < .05f) {
					DoSecondSpecial();
				} else if (doingOneShotSpecial && thisUnit.specialFunctionSecond == EnemyManager.SpecialFunction.DropWall && Vector3.Distance(transform.position, targetPosition) < .05f) {
					collider.enabled = true;
				}
			}

			// Both gates must pass. With spawnTime 10, shootDelay 2, shootFrequency 1.5 and
			// modifier 1, the first shot comes after 12 and then every 1.5 s.
			if (thisUnit.damage > 0 && thisUnit.spawnTime + thisUnit.shootDelay < Time.time && thisUnit.lastShotTime + thisUnit.shootFrequency/speedModifier < Time.time) {
				Fire ();
			}

			if (!disabled) {
				if (thisUnit.specialFunction != EnemyManager.SpecialFunction.None && thisUnit.spawnTime + thisUnit.specialDelay < Time.time && thisUnit.lastSpecialTime + thisUnit.specialFrequency/speedModifier < Time.time) {
					DoSpecial();
				}

				// Adds specialTickAmount each frame, not scaled by time, until the shield reaches
				// specialAmount; the last tick can overshoot it.
				if (thisUnit.specialFunction == EnemyManager.SpecialFunction.Shield && shield < thisUnit.specialAmount) {
					shield += thisUnit.specialTickAmount;
					if (!thisUnit.specialEffect.isPlaying) {
						thisUnit.specialEffect.Play();
					}
				}

				// One coroutine at a time works through the projectiles while any exist.
				if (thisUnit.specialFunction == EnemyManager.SpecialFunction.DeflectProjectiles && gameManager.ProjectileList.Count > 0 && !deflecting) {
					DeflectProjectile();
				}
			}

			// && binds tighter than ||, so the line hides for a beam unit with no player or for a
			// healer with no current target.
			if (thisUnit.shootsProjectiles == false && player == null || (thisUnit.specialFunction == EnemyManager.SpecialFunction.Healing && mostDamagedEnemy == null)){
				if (lineRenderer != null && lineRenderer.gameObject.activeInHierarchy){
					lineRenderer.gameObject.SetActive(false);
				}
			}
		}
	}

	public void SetSpeed (float modifier){
		speedModifier = modifier;
	}

	/// <summary>
	/// Passes gameManager's list itself, so the coroutine sees projectiles added or removed while
	/// it runs.
	/// </summary>
	void DeflectProjectile () {

		List<GameObject> projectileList = gameManager.ProjectileList;
		if (!lineRendererSet) SetLineRenderer();
		StartCoroutine(shootPlayerProjectile(projectileList));
		
	}

	/// <summary>
	/// Each pass beams at the first projectile and calls its Destruct. The loop ends only once the
	/// list is empty, and each projectile costs about 0.75 s (0.25 s beam plus 0.5 s pause) after
	/// the first 0.2 s wait.
	/// </summary>
	IEnumerator shootPlayerProjectile (List<GameObject> projectileList) {
		deflecting = true;
		yield return new WaitForSeconds(.2f);

		while (projectileList.Count > 0) {
            GameObject projectile = projectileList[0];
			lineRenderer.gameObject.SetActive(true);
			lineRenderer.SetPosition(0, specialFirePosition.transform.position);
			lineRenderer.SetPosition(1, projectile.transform.position);

            projectile.GetComponent<Projectile>().Destruct();
			startTime = Time.time;

			while (startTime + .25f > Time.time) {
				lineRenderer.SetPosition(0, specialFirePosition.transform.position);
				yield return 0;
			}
			lineRenderer.gameObject.SetActive(false);

			yield return new WaitForSeconds(.5f);
		}
		deflecting = false;
	}

	/// <summary>
	/// doingOneShotSpecial is set first, so a Destruct during the special is final and Update's
	/// Creeper branch does not run again.
	/// </summary>
	void DoSecondSpecial () {
		doingOneShotSpecial = true;
		if (thisUnit.specialFunctionSecond == EnemyManager.SpecialFunction.Nuke) {
			Enemy[] currentEnemies = FindObjectsOfType(typeof(Enemy)) as Enemy[];
			foreach (Enemy _enemy in currentEnemies) {
				if (_enemy.gameObject.GetInstanceID() == gameObject.GetInstanceID()) continue;

				if (Vector3.Distance(_enemy.gameObject.transform.position, transform.position) < thisUnit.specialFrequency) {

					float distanceBetween = Vector3.Distance(_enemy.gameObject.transform.position, transform.position);
					// Linear falloff with specialFrequency as the radius. With specialAmount 100,
					// radius 10 and distance 4: 100 / 10 * 6 = 60.
					float damageDone = thisUnit.specialAmount / thisUnit.specialFrequency * (thisUnit.specialFrequency - distanceBetween);
					_enemy.GetDamage(damageDone);
				}
			}
			Player[] players = FindObjectsOfType(typeof(Player)) as Player[];
			foreach (Player _player in players) {
				if (Vector3.Distance(_player.transform.position, transform.position) < thisUnit.specialFrequency) {
					float distanceBetween = Vector3.Distance(_player.transform.position, transform.position);
					_player.GetDamage((thisUnit.specialAmount / thisUnit.specialFrequency * (thisUnit.specialFrequency - distanceBetween)));
				}
			}
			
			DestructImmediate();
		} else if (thisUnit.specialFunctionSecond == EnemyManager.SpecialFunction.DropWall) {
			// The wall hides and loses its collider, then falls at speed 20 to ground height
			// offset by the FallPosition child; Update turns the collider back on when it arrives.
			sprite.SetActive(false);
			gameObject.GetComponent<BoxCollider>().enabled = false;
			thisUnit.speed = 20;
			targetPosition = new Vector3(transform.position.x, enemyManager.GroundMax.position.y - transform.FindChild("FallPosition").transform.localPosition.y, transform.position.z);
			Debug.Log (targetPosition);
		}
	}

	/// <summary>
	/// lastSpecialTime is reset even when no branch matches, as for Shield or DeflectEnergy units.
	/// </summary>
	void DoSpecial () {
		if (thisUnit.specialFunction == EnemyManager.SpecialFunction.SpawnEnemies) {
			StartCoroutine("SpawnEnemies");
		} else if (thisUnit.specialFunction == EnemyManager.SpecialFunction.SpawnEnemies2) {
			StartCoroutine("SpawnEnemies2");
		} else if (thisUnit.specialFunction == EnemyManager.SpecialFunction.Healing) {
			Heal();
		} 
		thisUnit.lastSpecialTime = Time.time;
	}

	/// <summary>
	/// Picks the eligible enemy missing the largest share of its max health. With health 30 and
	/// maxHealth 60: 30 / 0.6 = 50, so 50 percent missing.
	/// </summary>
	void Heal(){
		// A lone enemy has nothing else to heal.
		if (enemyManager.CurrentEnemies.Count == 1) {
			return;
		}

		mostDamagedEnemy = null;
		// Overwritten by the first candidate, so a lone candidate at full health is still chosen.
		float biggestDifference = 100;

		for (int i = 0; i < enemyManager.CurrentEnemies.Count; i++) {
			if (enemyManager.CurrentEnemies[i].GetComponent<Enemy>().myType != EnemyManager.EnemiesEnum.MonsterTruckShield  && enemyManager.CurrentEnemies[i].GetComponent<Enemy>().thisUnit.specialFunction != EnemyManager.SpecialFunction.Healing) {
				if (mostDamagedEnemy == null){
					mostDamagedEnemy = enemyManager.CurrentEnemies[i].GetComponent<Enemy>();
					biggestDifference = (100 - (mostDamagedEnemy.thisUnit.health / (mostDamagedEnemy.maxHealth / 100)));
				} else {
					Enemy tempEnemy = enemyManager.CurrentEnemies[i].GetComponent<Enemy>();
					float tempDifference = (100 - (tempEnemy.thisUnit.health / (tempEnemy.maxHealth / 100)));
					if (tempDifference > biggestDifference) {
						mostDamagedEnemy = tempEnemy;
						biggestDifference = tempDifference;
					}
				}
			}
		}

		if (mostDamagedEnemy != null) {
			// Adds specialAmount but never exceeds maxHealth.
			if (mostDamagedEnemy.thisUnit.health + thisUnit.specialAmount < mostDamagedEnemy.maxHealth) {
				mostDamagedEnemy.thisUnit.health += thisUnit.specialAmount;
			} else {
				mostDamagedEnemy.thisUnit.health = mostDamagedEnemy.maxHealth;
			}

			// Looked up lazily when no earlier call has found it.
			if (lineRenderer == null) {
				lineRenderer = transform.FindChild("LineRenderer").GetComponent<LineRenderer>();
				lineRenderer.gameObject.SetActive(true);
				lineRenderer.SetPosition(0, firePosition.transform.position);
				lineRenderer.gameObject.SetActive(false);
			}
			lineRenderer.SetPosition(1, mostDamagedEnemy.gameObject.transform.position);
			StartCoroutine("ShowFireVisuals", Time.time);
		} else if (lineRenderer != null){
			lineRenderer.gameObject.SetActive(false);
		}

		mostDamagedEnemy = null;
	}

	/// <summary>
	/// Random.Range(0, 3) yields 0, 1 or 2, so Jetpack2 spawns one time in three and Jetpack
	/// otherwise. A fractional amount rounds up: 2.5 spawns three (2.5, 1.5, 0.5).
	/// </summary>
	IEnumerator SpawnEnemies () {
		float amount = thisUnit.specialAmount;

		while (amount > 0) {
			int type = Random.Range (0, 3);

			EnemyManager.EnemyUnit toSpawn = enemyManager.Jetpack;
			if (type == 0) {
				toSpawn = enemyManager.Jetpack2;
			}

			// Set on the manager's template, which SetUnit copies, so spawned enemies count as
			// clones and DestructImmediate does not report them through EnemyKilled.
			toSpawn.clone = true;
			Vector3 spawnPosition = firePosition.transform.position;
			enemyManager.SpawnEnemy(toSpawn, spawnPosition);
			
			amount --;
			yield return new WaitForSeconds(.2f);
		}
	}

	IEnumerator SpawnEnemies2 () {
		float amount = thisUnit.specialAmount;

		while (amount > 0) {
			int type = Random.Range (0, 3);
			
			EnemyManager.EnemyUnit toSpawn = enemyManager.Jetpack3;
			if (type == 0) {
				toSpawn = enemyManager.Airfighter2;
			}
			
			toSpawn.clone = true;
			Vector3 spawnPosition = firePosition.transform.position;
			enemyManager.SpawnEnemy(toSpawn, spawnPosition);
			
			amount --;
			yield return new WaitForSeconds(.2f);
		}
	}

	/// <summary>
	/// lastShotTime is stamped even when no player was found, so the next attempt waits a full
	/// interval.
	/// </summary>
	void Fire (){
		if (gameManager.gameEnded || disabled) return;

		if (player == null){
			GetTarget();
		} 

		if (player != null){
			if (!thisUnit.shootsProjectiles){
				// Beam units damage the player at once; ShowFireVisuals only draws the beam.
				player.GetDamage(thisUnit.damage);
				StartCoroutine("ShowFireVisuals", Time.time);
			} else {
				ShootProjectile();
			}
		}

		thisUnit.lastShotTime = Time.time;
	}

	/// <summary>
	/// Projectile prefabs are aimed at player.Target with fixed speed 45 and lifetime 5. Barrel
	/// prefabs are pushed by force instead. projectileSpeed is used only for GrenadeRotation.
	/// </summary>
	public void ShootProjectile () {
		GameObject projectileToShoot = Instantiate(thisUnit.projectile, firePosition.transform.position, Quaternion.identity) as GameObject;
		
		if (projectileToShoot.GetComponent<Projectile>() != null){
			Projectile projectileToShootScript = projectileToShoot.GetComponent<Projectile>();

			projectileToShootScript.direction = player.Target.transform.position - firePosition.transform.position; 
                
			projectileToShootScript.speed = 45f;
			projectileToShootScript.lifeTime = 5f;
			projectileToShootScript.damage = thisUnit.damage;
			projectileToShootScript.fromEnemy = true;
			
			projectileToShootScript.SetRotation();
			
			if (!projectileToShootScript.isRocket){
				projectileToShootScript.setProjectile(firePosition.transform.position, player.transform.position, 0);
			} else {
				projectileToShootScript.rigidbody.velocity = Vector3.zero;
			}

			projectileToShootScript.gameObject.layer = LayerMask.NameToLayer("Barrel");
		} else if (projectileToShoot.GetComponent<Barrel>() != null){

			//if multiple projectiles
			if (thisUnit.specialFunctionSecond == EnemyManager.SpecialFunction.MultipleProjectiles){
				
				shootBarrel (projectileToShoot, 0);

				// Fires specialAmount barrels in total, each with its own index for spread.
				for (int i = 1; i < thisUnit.specialAmount; i ++){
					GameObject projectileToShoot2 = Instantiate(thisUnit.projectile, firePosition.transform.position, Quaternion.identity) as GameObject;
					shootBarrel(projectileToShoot2, i);
				}
				
			} else {
    			shootBarrel(projectileToShoot, 0);
			}
		}

		if (projectileToShoot.GetComponent<GrenadeRotation>() != null){
			projectileToShoot.GetComponent<GrenadeRotation>().usesRigidbodyForce = false;
			projectileToShoot.GetComponent<GrenadeRotation>().speed = thisUnit.projectileSpeed;
		}
	}

	public void shootBarrel (GameObject projectile, int forceMultiplier) {
		Barrel projectileToShootScript = projectile.GetComponent<Barrel>();
        projectileToShootScript.damage = thisUnit.damage;
        // The x force is index * 250 - 350: index 0 gives -350, 1 gives -100 and 2 gives 150.
        Vector3 forceToAdd = new Vector3(forceMultiplier * 250 - 350, 0, 0);
        projectileToShootScript.rigidbody.AddForce(forceToAdd);

		projectileToShootScript.gameObject.layer = LayerMask.NameToLayer("Barrel");

		// Destroyable barrels are grouped under ProjectileContainer.
		if (projectileToShootScript.destroyable == true){
            projectile.transform.parent = enemyManager.ProjectileContainer;
        }
	}

	/// <summary>
	/// Keeps the start point on the moving fire position for 0.25 s. When shootFrequency is 0.01 or
	/// less and the unit is not disabled, the beam stays visible between shots.
	/// </summary>
	IEnumerator ShowFireVisuals(float startTime) {
		lineRenderer.gameObject.SetActive(true);
		lineRenderer.SetPosition(0, firePosition.transform.position);
		while (startTime + .25f > Time.time) {
			lineRenderer.SetPosition(0, firePosition.transform.position);
			yield return 0;
		}
		if (thisUnit.shootFrequency > .01f || disabled) lineRenderer.gameObject.SetActive(false);
	}

	void getMovePosition () {
		if (thisUnit.specialFunction == EnemyManager.SpecialFunction.Creeper) {


			int subtractDependingOnTruck = 0;

			// With vehicle3 locked, the creeper stops 7 units further left.
			if (!gameManager.account.vehicle3Unlocked) {
				subtractDependingOnTruck = - 7;
			}

			if (!thisUnit.canFly){
			 	targetPosition = new Vector3(enemyManager.GroundMax.position.x + (gameObject.GetComponent<BoxCollider>().size.x/2) + subtractDependingOnTruck, transform.position.y, transform.position.z); 
			} else {
				// Flying creepers first jump to AirSpawnMax height, then travel to AirTopLeft's x.
				transform.position = new Vector3(transform.position.x + (gameObject.GetComponent<BoxCollider>().size.x/2), enemyManager.AirSpawnMax.position.y, transform.position.z);
				targetPosition = new Vector3(enemyManager.AirTopLeft.position.x, transform.position.y, transform.position.z); 
			}

			startTime = Time.time;
			journeyLength = Vector3.Distance(transform.position, targetPosition);

		} else {
			// Non-creepers are treated as bosses: placed at BossSpawn's x and moved to
			// BossPosition's x.
			transform.position = new Vector3 (enemyManager.BossSpawn.position.x, transform.position.y, transform.position.z);
			targetPosition = new Vector3(enemyManager.BossPosition.position.x, transform.position.y, transform.position.z);
			
			startTime = Time.time;
			journeyLength = Vector3.Distance(transform.position, targetPosition);
		}
	}

	void getRandomMovementPosition (){
		// spawnsRight picks between the right and the left air area; bounds are widened by half
		// the collider size.
		if (thisUnit.canFly){
			if (thisUnit.spawnsRight == true)
				targetPosition = new Vector3 (Random.Range(enemyManager.AirBotRight.position.x - (gameObject.GetComponent<BoxCollider>().size.x/2), enemyManager.AirTopLeft.position.x + (gameObject.GetComponent<BoxCollider>().size.x/2)), Random.Range(enemyManager.AirBotRight.position.y - (gameObject.GetComponent<BoxCollider>().size.y/2), enemyManager.AirTopLeft.position.y + (gameObject.GetComponent<BoxCollider>().size.y/2)), transform.position.z);
			else 
				targetPosition = new Vector3 (Random.Range(enemyManager.AirLeftBotRight.position.x - (gameObject.GetComponent<BoxCollider>().size.x/2), enemyManager.AirLeftTopLeft.position.x + (gameObject.GetComponent<BoxCollider>().size.x/2)), Random.Range(enemyManager.AirLeftBotRight.position.y - (gameObject.GetComponent<BoxCollider>().size.y/2), enemyManager.AirLeftTopLeft.position.y + (gameObject.GetComponent<BoxCollider>().size.y/2)), transform.position.z);
			
		} else {
			//ground
			targetPosition = new Vector3(Random.Range (enemyManager.GroundMin.position.x - (gameObject.GetComponent<BoxCollider>().size.x/2), enemyManager.GroundMax.position.x + (gameObject.GetComponent<BoxCollider>().size.x/2)), transform.position.y, transform.position.z); 
		}

		startTime = Time.time;
		journeyLength = Vector3.Distance(transform.position, targetPosition);
	}

	/// <summary>
	/// Each frame moves fracJourney * deltaTime of the remaining gap, and fracJourney grows with
	/// time. With speed 5, journey 10 and 2 s elapsed, fracJourney is 1, so at 60 fps each frame
	/// closes about 1/60 of the gap, easing in near the goal.
	/// </summary>
	void MoveUnit () {
		float distCovered = (Time.time - startTime) * thisUnit.speed * speedModifier;
		float fracJourney = distCovered / journeyLength;

		transform.position = Vector3.Lerp(transform.position, targetPosition, fracJourney * Time.deltaTime) ;
	}

	/// <summary>
	/// Disabling also makes checkShield ignore the shield and pauses regeneration. Update replays
	/// the effect after re-enabling if the shield is below full.
	/// </summary>
	public void SetDisabled (bool toDo) {
		if (toDo && thisUnit.specialFunction == EnemyManager.SpecialFunction.Shield) {
			thisUnit.specialEffect.Stop ();
		}
		disabled = toDo;
	}

	/// <summary>
	/// Returns true whenever an active shield took the hit. Overflow goes to health: shield 10 and
	/// damage 25 give shield 0 and 15 to health. Equal damage takes the else branch and passes 0.
	/// </summary>
	public bool checkShield(float damage){
		if (!disabled && thisUnit.specialFunction == EnemyManager.SpecialFunction.Shield) {
			if (shield - damage > 0) { 
				shield -= damage;
			} else {
				float damageLeft = shield - damage;
				shield = 0;
				GetImmediateDamage(Mathf.Abs (damageLeft));
				thisUnit.specialEffect.Stop ();
			}
			return true;
		}
		return false;
	}

	public void DeflectBeam (Vector3 direction, Vector3 hitPoint, Player _player) {
		if (lineRenderer == null) {
			// Looked up under the parent, unlike the other lookups, which search this transform.
			lineRenderer = transform.parent.transform.FindChild("LineRenderer").GetComponent<LineRenderer>();
		}
		player = _player;
		
		lineRenderer.gameObject.SetActive(true);
		lineRenderer.material = player.lineRenderer.material;
		lineRenderer.SetWidth(.12f * player.myVehicle.myGun.lineThickness, .12f * player.myVehicle.myGun.lineThickness);

		lineRenderer.SetPosition(0, hitPoint);
		// Reflecting on Vector3.right flips only the x part, sending the beam back. The end point is
		// a direction scaled by 75, not an offset from hitPoint.
		lineRenderer.SetPosition(1, Vector3.Reflect((direction * 75), Vector3.right));

		Ray myRay = new Ray (hitPoint, Vector3.Reflect((direction * 75), Vector3.right));
		if (gameManager.player != null) {
			
			if (gameManager.player.collider.bounds.IntersectRay(myRay)) gameManager.player.GetDamage(_player.gunDamage);
		} 
		if (gameManager.player2 != null) {
			if (gameManager.player2.collider.bounds.IntersectRay(myRay)) gameManager.player2.GetDamage(_player.gunDamage);
		} 
		if (gameManager.player3 != null) {
			if (gameManager.player3.collider.bounds.IntersectRay(myRay)) gameManager.player3.GetDamage(_player.gunDamage);
		}

		// Clears player after the beam, so Fire calls GetTarget again next time.
		Invoke("ResetDeflect", .25f);
	}

	public void ResetDeflect () {
		player = null;
	}

	public void GetDamage(Gun byGun){
		GetDamage(byGun.damage);
	}

	public void GetDamage(float damage){
		// A BossRobot handles its own damage, bypassing shield and health here.
		if (this.GetComponent<BossRobot>() != null) this.GetComponent<BossRobot>().TakeDamage (damage);
		else if (!checkShield(damage)) GetImmediateDamage(damage);
	}

	/// <summary>
	/// Health may go negative. Reaching 0 or less destructs; otherwise the enemy flashes.
	/// </summary>
	public void GetImmediateDamage(float damage){
        if (thisUnit.health - damage <= 0) {
            thisUnit.health -= damage;
            Destruct();
        } else {
            thisUnit.health -= damage;
			GotHit();
        }
    }

    /// <summary>
    /// The first lethal hit on a unit with a second special runs that special instead: Nuke ends in
    /// DestructImmediate, while DropWall lives on until the next Destruct.
    /// </summary>
    public void Destruct(){
		if (doingOneShotSpecial || thisUnit.specialFunctionSecond == EnemyManager.SpecialFunction.None) {
			DestructImmediate();
		} else {
			DoSecondSpecial();
		}
	}	

	public void DestructImmediate(){
		// Makes repeat calls harmless, for example a Nuke victim hit again in the same frame.
		if (gameManager.enemyManager.CurrentEnemies.Contains(this.gameObject) == false) return;
		
		gameManager.enemyManager.CurrentEnemies.Remove(this.gameObject);
		string explosionName = string.Empty;
        // With no destroyEffect the explosion is requested with an empty name.
        if (thisUnit.destroyEffect != null) explosionName = thisUnit.destroyEffect.name;
		gameManager.prefabPoolManager.SpawnExplosion(explosionName, this.transform.position);
        if (currentInstance != null) {
            sprite.renderer.material.color = Color.white;
            if (attachedWeapon != null && attachedWeapon.renderer != null) attachedWeapon.renderer.material.color = Color.white;
		    gameManager.prefabPoolManager.DespawnEnemy(currentInstance);
        }

		if (thisUnit.specialFunction == EnemyManager.SpecialFunction.JamElectronics) gameManager.UnjamElectronics();
		
		if (!thisUnit.clone){ 
			gameManager.EnemyKilled(thisUnit);
		} else {
			if (this.GetComponent<Shield>() != null) GetComponent<Shield>().Destroy();
		}
    }

	public void GetHealing(){
		StartCoroutine(HealingFlash ());
	}
	
	public void GotHit () {
		// Throttles damage flashes to one per 0.1 s.
		if (lastDamaged + .1f < Time.time) {
			StartCoroutine(DamageFlash());
			lastDamaged = Time.time;
		}
	}

	public IEnumerator HealingFlash(){
		sprite.renderer.material.color = Color.green;
		if (attachedWeapon != null && attachedWeapon.renderer != null) attachedWeapon.renderer.material.color = Color.green;

		yield return new WaitForSeconds(.05f);

		sprite.renderer.material.color = Color.white;
		if (attachedWeapon != null && attachedWeapon.renderer != null) attachedWeapon.renderer.material.color = Color.white;
	}

	public IEnumerator DamageFlash(){
		sprite.renderer.material.color = Color.red;
		if (attachedWeapon != null && attachedWeapon.renderer != null) attachedWeapon.renderer.material.color = Color.red;

		yield return new WaitForSeconds(.05f);

		sprite.renderer.material.color = Color.white;
		if (attachedWeapon != null && attachedWeapon.renderer != null) attachedWeapon.renderer.material.color = Color.white;
	}
}
