/*
 * A three-stage boss enemy. Each hit lowers one health pool, and crossing two-thirds and then
 * one-third of the starting health advances the stage. A stage change swaps the visible body
 * section, moves the firing point and line, reshapes the collider and copies in new weapon stats.
 * Dropping below zero removes the boss and reports the kill. The starting health is captured on
 * the first hit, so the health at that moment sets both thresholds.
 */
using UnityEngine;

public class BossRobot : Enemy{

	public float maxHealth;
	/// <summary>
	/// Makes sure maxHealth is captured only once, on the first call to TakeDamage.
	/// </summary>
	bool bossSet = false;

	public Transform middleFirePosition;
	public Transform bottomFirePosition;

	public BoxCollider TopBox;
	public BoxCollider MiddleBox;
	public BoxCollider BottomBox;

	public GameObject Top;
	public GameObject Middle;
	public GameObject Bottom;

	public EnemyManager.EnemyUnit middleUnit;
	public EnemyManager.EnemyUnit bottomUnit;
	public ParticleSystem FX_Laser;

	enum BossState{
		Top = 0,
		Middle = 1,
		Bottom = 2
	}

	BossState bossState;

	void Start () {
		//Setup References
		base.Start();
		SetLineRenderer();
	}

	void Update () {
		base.Update();
	}

	public void setBoss(){
		// With a health of 300 here, the head breaks below 200 and the middle breaks below 100.
		maxHealth = thisUnit.health;
		bossSet = true;
	}

	public void TakeDamage(float damage){
		if(!bossSet){
			setBoss();
		}

		thisUnit.health = thisUnit.health - damage;
		GotHit();

		// Because this is an else-if chain, a hit can advance at most one stage. A hit that drops
		// health from 250 to 50 only reaches Middle, and the next hit then triggers DestroyMiddle.
		if(bossState == BossState.Top && thisUnit.health < (maxHealth/3) * 2){
			DestroyHead();
		}else if(bossState == BossState.Middle && thisUnit.health < (maxHealth/3) * 1){
			DestroyMiddle();
		}else if(bossState == BossState.Bottom && thisUnit.health < 0){
			DestroyBottom();
		}
	}

	public void DestroyHead(){
		bossState = BossState.Middle;
		
		//Setup Line
		firePosition = middleFirePosition;
		sprite = Middle;
		lineRenderer.SetPosition(0, firePosition.transform.position);
		lineRenderer.SetPosition(1, player.gameObject.transform.position);
		lineRenderer.material = thisUnit.LineRendererMaterial;
		lineRenderer.gameObject.SetActive(true);
		
		//Setup Visuals
		Top.SetActive(false);
		Middle.SetActive(true);
		
		//Setup Box Collider
		SetBoxCollider(TopBox,MiddleBox);
		
		//Setup Weapon
		SetWeapon(middleUnit);

		//Setup Destroy FX
		Instantiate(thisUnit.destroyEffect, Top.transform.position, thisUnit.destroyEffect.transform.rotation);
	}

	public void DestroyMiddle(){
		bossState = BossState.Bottom;
		
		//Setup Line
		firePosition = bottomFirePosition;
		sprite = Bottom;
		lineRenderer.SetPosition(0, firePosition.transform.position);
		lineRenderer.SetPosition(1, player.gameObject.transform.position);
		lineRenderer.material = thisUnit.LineRendererMaterial;
		lineRenderer.gameObject.SetActive(true);
		
		//Setup Visuals
		Middle.SetActive(false);
		Bottom.SetActive(true);
		
		//Setup Box Collider
		SetBoxCollider(TopBox,BottomBox);
		
		//Setup Weapon
		SetWeapon(bottomUnit);

		//Setup Special FX
		FX_Laser.gameObject.SetActive(true);
		FX_Laser.Play();

		//Setup Destroy FX
		Instantiate(thisUnit.destroyEffect, Middle.transform.position, thisUnit.destroyEffect.transform.rotation);
	}

	public void DestroyBottom(){
		// The boss is taken out of the manager's live list before its GameObject is destroyed.
		gameManager.enemyManager.CurrentEnemies.Remove(this.gameObject);
		Instantiate(thisUnit.destroyEffect, Bottom.transform.position, thisUnit.destroyEffect.transform.rotation);
		gameManager.EnemyKilled(thisUnit);
		Destroy(this.gameObject);
	}

	public void SetBoxCollider(BoxCollider from, BoxCollider to){
		// TopBox remains the only collider in use; it takes on the other box's center and size.
		from.center = new Vector3(to.center.x,to.center.y,to.center.z);
		from.size = new Vector3(to.size.x,to.size.y,to.size.z);
	}

	public void SetWeapon(EnemyManager.EnemyUnit newUnit){
		thisUnit.damage = newUnit.damage;
		thisUnit.shootFrequency = newUnit.shootFrequency;
		thisUnit.shootsProjectiles = newUnit.shootsProjectiles;
		lineRenderer.material = newUnit.LineRendererMaterial;
		lineRenderer.gameObject.SetActive(true);

		// Restarts the shot timer from the current time when the weapon changes.
		thisUnit.lastShotTime = Time.time;
	}
}
