/*
 * Runs one level of the game. At start it finds its scene managers and loads the level's enemy
 * timeline. It then places a background and sets up up to three player vehicles. Each frame it
 * watches for a win, drains a queue of killed enemies into money, and refreshes the distance and
 * money display. Special abilities such as time slow, EMP and jamming are coroutines or counters
 * that change shared flags and enemy speeds. CompleteLevel ends a run: a Crucible win loads the
 * next level in place, while a loss or a normal level pays out through the account and shows
 * InterfaceManager's reward screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameManager : MonoBehaviour 
{	
	public GameObject DesertBackground;
	public GameObject IndustrialBackground;
	public GameObject FrozenBackground;
	public GameObject CityBackground;
	public GameObject VolcanoBackground;
	
	public Transform Enemies;
	public Player player;
	public Player player2;
	public Player player3;
	
	public InterfaceManager interfaceManager;
	public Account account;
	
	public EnemyManager enemyManager;
	public LevelData levelData;
	
	public dfLabel enemiesLeftLabel;
	
	[System.NonSerialized]
	public int EnemiesLeft;
	[System.NonSerialized]
	public int CashThisLevel=0;
	[System.NonSerialized]
	public long MoneyEarned=0;
	
	[System.NonSerialized]
	public int LevelLength=0;
	[System.NonSerialized]
	public int DistanceDriven;
	
	[System.NonSerialized]
	public bool gameEnded=false;
	
	/// <summary>
	/// Adds up the effect length of every time-slow use. Only a Crucible round change resets it.
	/// </summary>
	public float frozenTimer;
	
	public LevelOptions currentLevel=new LevelOptions();
	
	/// <summary>
	/// 0.1 while StopTime is running, otherwise 1.
	/// </summary>
	public float currentSpeedModifier =1;
	
	public bool EMPActive;
	
	public bool DeflectorPresent;
	
	/// <summary>
	/// Number of active jammers. The special buttons are re-enabled only when it returns to zero.
	/// </summary>
	private int electronicJammers=0;
	private bool won=false;
	private int playerDeaths;
	public float LevelStartTime=0;
	
	public List<GameObject> ProjectileList = new List<GameObject>();
	
	public PrefabPoolManager prefabPoolManager;
	
	public CameraShake cameraShake;
	
	/// <summary>
	/// Queue of kills filled by EnemyKilled(enemy) and drained one entry per frame by Update.
	/// </summary>
	public List<EnemyManager.EnemyUnit> KilledEnemies=new List<EnemyManager.EnemyUnit>();
	
	public enum LevelTypes
	{
		Desert,
		Industrial,
		Frozen,
		City,
		Volcano,
		
	}
	
	
	
	public enum SpecialReward
	{
		None,
		Vehicle2,
		Vehicle3,
		CashWorld4
	}
	
	void Start () 
	{
		//Check if there's a faked level load, i.e. specifically pasted in the additive loaded scene
		if(FindObjectOfType(typeof(Account))as Account==null)
		{
			Application.LoadLevel("Menu");
		}
		
		if(interfaceManager==null)
			interfaceManager=FindObjectOfType(typeof(InterfaceManager))as InterfaceManager;
		if(account==null)
			account=FindObjectOfType(typeof(Account))as Account;
		if(enemyManager==null)
			enemyManager=FindObjectOfType(typeof(EnemyManager))as EnemyManager;
		if(levelData==null)
			levelData=FindObjectOfType(typeof(LevelData))as LevelData;
		if(prefabPoolManager==null)
			prefabPoolManager=FindObjectOfType(typeof(PrefabPoolManager))as PrefabPoolManager;
		
		
		// LoadContent must run first, because SetLevel reads currentLevel.levelType and the
		// LevelLength calculation below reads the timeline.
		LoadContent();
		SetLevel();
		
		// Every vehicle gets the highest carModifier among the selected vehicles in use. The
		// Crucible uses Schoolbus3's value instead.
		float carModifier=0;
		if(!TheCrucible)
		{
			carModifier=account.selectedVehicle.carModifier;
			if(account.vehicle2Unlocked&&account.selectedVehicle2.vehicleName!=string.Empty)
				if(carModifier<account.selectedVehicle2.carModifier) carModifier=account.selectedVehicle2.carModifier;
			if(account.vehicle3Unlocked&&account.selectedVehicle3.vehicleName!=string.Empty)
				if(carModifier<account.selectedVehicle3.carModifier) carModifier=account.selectedVehicle3.carModifier;
		}else{
			carModifier=player.gameClasses.Schoolbus3.carModifier;
		}
		
		// In the Crucible all three vehicles take Schoolbus3's armor rating and are set up
		// whatever is unlocked, and the money label is hidden.
		if(TheCrucible)
		{
			account.selectedVehicle.myUpgrades.ArmorRating=player.gameClasses.Schoolbus3.myUpgrades.ArmorRating;
			account.selectedVehicle2.myUpgrades.ArmorRating=player.gameClasses.Schoolbus3.myUpgrades.ArmorRating;
			account.selectedVehicle3.myUpgrades.ArmorRating=player.gameClasses.Schoolbus3.myUpgrades.ArmorRating;
			player.SetVehicle(account.selectedVehicle,carModifier,2);
			player2.SetVehicle(account.selectedVehicle2,carModifier,1);
			player3.SetVehicle(account.selectedVehicle3,carModifier,0);
			interfaceManager.MoneyEarned.IsVisible=false;
		}else{
		player.SetVehicle(account.selectedVehicle,carModifier,2);
		// A second or third slot that is locked or has an empty vehicle name is switched off,
		// along with its health bar and special button.
		if(account.vehicle2Unlocked&&account.selectedVehicle2.vehicleName!=string.Empty)
		{
			player2.SetVehicle(account.selectedVehicle2,carModifier,1);
		}else
		{
			player2.specialButton.Disable();
			player2.VehicleHealth.gameObject.SetActive(false);
			player2.gameObject.SetActive(false);
		}
		if(account.vehicle3Unlocked&&account.selectedVehicle3.vehicleName!=string.Empty)
		{
			player3.SetVehicle(account.selectedVehicle3,carModifier,0);
		}else
		{
			player3.specialButton.Disable();
			player3.VehicleHealth.gameObject.SetActive(false);
			player3.gameObject.SetActive(false);
		}
			interfaceManager.MoneyEarned.IsVisible=true;
		}
		
		// Length is the last spawn's time plus its spawn spread, plus 5 seconds per enemy for
		// every 50 health. For example, time 100, amount 2, delay 3 and health 100 give
		// 100+6+2*5*2 = 126.
		var lastSpawn=currentLevel.EnemyTimeLine[currentLevel.EnemyTimeLine.Count-1];
		LevelLength=(int)(Mathf.Round((lastSpawn.time+lastSpawn.amount*lastSpawn.delay)+(lastSpawn.amount*(5*(enemyManager.GetEnemy(lastSpawn.enemyType).health/50f)))));
		playerDeaths=0;
		
		Debug.Log("Current World: "+account.WorldToPlay+", Current Level: "+account.LevelToPlay);
		
		// The pause screen starts hidden. TogglePauseScreen shows it and freezes time by setting
		// timeScale to 0.
		PauseScreen.enabled=true;
		PauseScreen.gameObject.SetActive(false);
	}
	
	
	public dfSprite PauseScreen;
	
	
	public void TogglePauseScreen()
	{
		PauseScreen.gameObject.SetActive(!PauseScreen.gameObject.activeInHierarchy);
		
		Time.timeScale=PauseScreen.gameObject.activeInHierarchy?0:1;
		
	}
	
	public void stopTime(GameClasses.Vehicle byVehicle)
	{
		StartCoroutine(StopTime(byVehicle));
	}
	
	/// <summary>
	/// Slows every current enemy to 0.05 and the speed modifier to 0.1 for the vehicle's effect
	/// length, then sets both back to 1. Enemies spawned during the effect are not slowed by this
	/// loop.
	/// </summary>
	public IEnumerator StopTime(GameClasses.Vehicle byVehicle)
	{
		currentSpeedModifier=0.1f;
		float startTime=Time.time;
		foreach(var enemy in enemyManager.CurrentEnemies)
			enemy.GetComponent<Enemy>().SetSpeed(.05f);
		
		frozenTimer+=byVehicle.mySpecial.effectLength;
		
		yield return new WaitForSeconds(byVehicle.mySpecial.effectLength);
		currentSpeedModifier=1;
		foreach(var enemy in enemyManager.CurrentEnemies)
			enemy.GetComponent<Enemy>().SetSpeed(1);
	}
	
	public void emp(GameClasses.Vehicle byVehicle,Player player)
	{
		StartCoroutine(EMP(byVehicle,player));
	}
	
	/// <summary>
	/// Disables every current enemy, sets EMPActive and plays the EMP effect on the given player
	/// for the effect length. Afterwards it re-enables the enemies in the list at that moment.
	/// </summary>
	public IEnumerator EMP(GameClasses.Vehicle byVehicle,Player player)
	{
		foreach(var enemy in enemyManager.CurrentEnemies)
			enemy.GetComponent<Enemy>().SetDisabled(true);
		player.FX_EMP.Play();
		
		if(SoundManager.instance!=null)
			SoundManager.instance.DoEMP();
		
		EMPActive=true;
		yield return new WaitForSeconds(byVehicle.mySpecial.effectLength);
		player.FX_EMP.Stop();
		EMPActive=false;
		foreach(var enemy in enemyManager.CurrentEnemies)
			enemy.GetComponent<Enemy>().SetDisabled(false);
	}
	
	/// <summary>
	/// DeflectorPresent is cleared only when no remaining enemy has the DeflectEnergy function.
	/// </summary>
	public void DeflectorDestroyed()
	{
		foreach(var enemy in enemyManager.CurrentEnemies)
		{
			if(enemy.GetComponent<Enemy>().thisUnit.specialFunction==EnemyManager.SpecialFunction.DeflectEnergy)
				return;
		}
		DeflectorPresent=false;
	}
	
	public void JamElectronics()
	{
		player.specialButton.Disable();
		player2.specialButton.Disable();
		player3.specialButton.Disable();
		electronicJammers++;
	}
	
	public void UnjamElectronics()
	{
		electronicJammers--;
		if(electronicJammers==0)
		{
			player.specialButton.Enable();
			player2.specialButton.Enable();
			player3.specialButton.Enable();
		}
	}
	
	/// <summary>
	/// The deaths needed to lose equal the number of active vehicles, checked from the third slot
	/// down. With three active vehicles it takes 3 deaths; with only the first active it takes 1.
	/// </summary>
	public void PlayerDestroyed()
	{
		playerDeaths++;
		if(player3.active)
		{
			if(playerDeaths>=3) EndGame(false);
		}else if(player2.active)
		{
			if(playerDeaths>=2) EndGame(false);
		}else if(playerDeaths>=1) EndGame(false);
	}
	
	/// <summary>
	/// gameEnded is set at once. A non-instant end waits 1.5 seconds before CompleteLevel runs.
	/// </summary>
	public void EndGame(bool instant)
	{
		gameEnded=true;
		if(instant)
			CompleteLevel();
		else
			Invoke("CompleteLevel",1.5f);
	}
	
	void Update () {
		// Pressing P sets MoneyEarned to the timeline's full kill reward plus LevelLength, then
		// completes the level as a win.
		if(Input.GetKeyDown(KeyCode.P))
		{
			MoneyEarned=0;
			foreach (var enemy in currentLevel.EnemyTimeLine) {
				MoneyEarned+=enemy.amount*((int)(100f*enemyManager.GetEnemy(enemy.enemyType).rewardModifier));
				}
			MoneyEarned+=LevelLength;
			won=true;
			CompleteLevel();
		}
		
		if(Input.GetKey(KeyCode.T))
		{
			Debug.Log(Time.timeSinceLevelLoad);
		}
		
		if(Input.GetKeyDown(KeyCode.Alpha1)&&player!=null)player.specialButton.UseSpecial();
		if(Input.GetKeyDown(KeyCode.Alpha2)&&player2.active&&player2!=null)player2.specialButton.UseSpecial();
		if(Input.GetKeyDown(KeyCode.Alpha3)&&player3.active&&player3!=null)player3.specialButton.UseSpecial();
		
		// The won flag keeps this check from scheduling CompleteLevel more than once.
		if(!won&&EnemiesLeft<=0&&enemyManager.CurrentEnemies.Count<1)
		{
			won=true;
			Invoke("CompleteLevel",1f);
		}
		
		// Only one queued kill is handled per frame.
		if(KilledEnemies.Count>0)
			EnemyKilled();
	}
	
	private void FixedUpdate()
	{
		// Distance is the seconds since level load. The money shown adds DistanceDriven times the
		// first vehicle's unlockPrice, so 30 s at unlockPrice 10 adds 300.
		interfaceManager.SetDistance(Time.timeSinceLevelLoad);
		DistanceDriven=(int)(Mathf.Round(Time.timeSinceLevelLoad));
		
		interfaceManager.SetMoney(MoneyEarned+(int)((DistanceDriven)*player.myVehicle.myUpgrades.unlockPrice));
	}
	
	public void CompleteLevel()
	{
		if(TheCrucible)
		{
			if(won) //If you won
			{
				won=false;
				// Each world has 25 levels. Winning level 24 moves to level 0 of the next world
				// while WorldToPlay is at most 3; past that the indices stay where they are.
				if(account.LevelToPlay==24)
				{
					if(account.WorldToPlay<=3)
					{
						account.WorldToPlay++;
						account.LevelToPlay=0;
					}
				}
				else account.LevelToPlay++;
				
				// Restarts the round timer and resets the special-effect state, then loads the
				// next Crucible level into this same scene.
				LevelStartTime=Time.timeSinceLevelLoad;
				frozenTimer=0;
				currentSpeedModifier =1;
				EMPActive=false;
				DeflectorPresent=false;
				electronicJammers=0;
				
				LoadContent();
			}else //If you didn't win the Crucible
			{
				// A Crucible loss pays the kill reward of the account's current world and level,
				// scaled by seconds survived over 70. For example, 140 s with a reward of 1000
				// gives 2000. The local currentLevel hides the field here.
				int chosingAmount=0;
				LevelOptions currentLevel=levelData.WorldList[account.currentWorld].levelList[account.currentLevel]; //Which level list
				foreach (var enemy in currentLevel.EnemyTimeLine) {
					chosingAmount+=((int)((100f*enemyManager.GetEnemy(enemy.enemyType).rewardModifier)))*enemy.amount;
				}
				
				float cashAccumulated=(Time.timeSinceLevelLoad/70f)*chosingAmount;
				MoneyEarned=(long)cashAccumulated;
				account.giveScore((long)cashAccumulated);
				interfaceManager.ShowRewardScreen(won);
				// Puts back the vehicles that were selected before the Crucible.
				account.selectedVehicle=account.oldselectedVehicle;
				account.selectedVehicle2=account.oldselectedVehicle2;
				account.selectedVehicle3=account.oldselectedVehicle3;
			}
			
		}else
		{
			if(won) //If you won normal levels
			{
				Analytics.gua.sendEventHit("LevelComplete","World: "+account.currentWorld+", Level: "+account.currentLevel,null,0);
				// Progress advances only when the level just won is the furthest one reached, so
				// replaying an earlier level does not move ahead.
				if(account.WorldToPlay==account.currentWorld&&account.LevelToPlay==account.currentLevel)
				{
					if(account.currentLevel==24)
					{
						if(account.currentWorld<=3)
						{
							account.currentWorld++;
							account.currentLevel=0;	
						}
					}	else account.currentLevel++;
					account.saveLevel();
				}
				
				if(currentLevel.specialReward!=SpecialReward.None)
				{
					if(currentLevel.specialReward==SpecialReward.Vehicle2)
						account.vehicle2Unlocked=true;
					if(currentLevel.specialReward==SpecialReward.Vehicle3)
						account.vehicle3Unlocked=true;
					if(currentLevel.specialReward==SpecialReward.CashWorld4)
						MoneyEarned+=2500000000;
				}
			}else
			{
				Analytics.gua.sendEventHit("LevelFailed","World: "+account.currentWorld+", Level: "+account.currentLevel,null,0);
			}
			// Wins and losses alike pay MoneyEarned plus the distance bonus.
			account.giveScore(MoneyEarned+(int)((DistanceDriven)*player.myVehicle.myUpgrades.unlockPrice));
			interfaceManager.ShowRewardScreen(won);
		}
	}
	
	public void SetLoadMenu()
	{
		StartCoroutine(LoadMenu());
	}
	
	IEnumerator LoadMenu()
	{
		AsyncOperation async = Application.LoadLevelAsync("Menu");
		yield return async;
	}
	
	/// <summary>
	/// Drains the oldest queued kill. It lowers EnemiesLeft by one and adds (int)(100 ×
	/// rewardModifier) money, so 1.5 gives 150. It then repeats Update's win check.
	/// </summary>
	public void EnemyKilled()
	{
		if(KilledEnemies.Count==0)
			return;
		EnemiesLeft--;
		MoneyEarned+=(int)(100*KilledEnemies[0].rewardModifier);
		KilledEnemies.RemoveAt(0);

		enemiesLeftLabel.Text="Enemies Left: "+EnemiesLeft;
		interfaceManager.SetMoney(MoneyEarned+(int)((DistanceDriven)*player.myVehicle.myUpgrades.unlockPrice));
		if(EnemiesLeft<=0&&enemyManager.CurrentEnemies.Count<1)
		{
			won=true;
			Invoke("CompleteLevel",1f);
		}
	}
	
	/// <summary>
	/// Only queues the kill for Update; shake and sound happen right away. Destroy effects with
	/// Mega in the name get a strong shake and the player explosion sound. Others raise the shake
	/// only when it is below 0.1, so a stronger shake already running is not cut short.
	/// </summary>
	public void EnemyKilled(EnemyManager.EnemyUnit enemy)
	{
		KilledEnemies.Add(enemy);
		
		if(enemy.destroyEffect!=null&&enemy.destroyEffect.name.Contains("Mega"))
		{
			cameraShake.shake=.4f;
			cameraShake.shakeAmount=.7f;
			
			if(SoundManager.instance!=null)
				SoundManager.instance.DoPlayerExplosion();
		}else
		{
			if(cameraShake.shake<0.1f)
			{
				cameraShake.shake=0.1f;
				cameraShake.shakeAmount=0.25f;
			}
			if(SoundManager.instance!=null)
				SoundManager.instance.DoEnemyExplosion();
		}
	}
	
	
	void SetLevel()
	{
		// Frozen is the default and the Crucible always uses Volcano. An unassigned background
		// spawns nothing.
		GameObject background=FrozenBackground;
		if(TheCrucible)
		{
			background=VolcanoBackground;
		}else if(currentLevel.levelType==LevelTypes.Desert)
		{
			background=DesertBackground;
		}else if(currentLevel.levelType==LevelTypes.Industrial)
		{
			background=IndustrialBackground;
		}else if(currentLevel.levelType==LevelTypes.Frozen)
		{
			background=FrozenBackground;
		}else if(currentLevel.levelType==LevelTypes.City)
		{
			background=CityBackground;
		}else if(currentLevel.levelType==LevelTypes.Volcano)
		{
			background=VolcanoBackground;
		}
		if(background!=null)
			Instantiate(background,Vector3.zero,Quaternion.identity);
	}
	
	/// <summary>
	/// Set by LoadContent when LevelToPlay is 99. Start, SetLevel and CompleteLevel all read it.
	/// </summary>
	private bool TheCrucible=false;
	
	void LoadContent()
	{
		// LevelToPlay 99 selects the Crucible. CrucibleLevel packs world and level as
		// world×25+level, so 57 gives world 2, level 7.
		if(account.LevelToPlay==99) //Crucible
		{
			TheCrucible=true;
			account.WorldToPlay=account.CrucibleLevel/25;
			account.LevelToPlay=(account.CrucibleLevel%25);
		}
		currentLevel=levelData.WorldList[account.WorldToPlay].levelList[account.LevelToPlay];
		
		foreach (var enemy in currentLevel.EnemyTimeLine) {
			CashThisLevel+=((int)((100f*enemyManager.GetEnemy(enemy.enemyType).rewardModifier)))*enemy.amount;
		}
		
		EnemiesLeft=0;
		// The Crucible counts timeline entries because RandomizeLevel turns each entry into one
		// spawn of amount 1. Normal levels sum the amounts instead.
		EnemiesLeft=(TheCrucible?currentLevel.EnemyTimeLine.Count:currentLevel.EnemyTimeLine.Sum(e=>e.amount));
		enemiesLeftLabel.Text="Enemies Left: "+EnemiesLeft;
		
		if(TheCrucible)
		{
			// The randomized level keeps the same number of spawns, but its type, reward and name
			// fields are left at their defaults.
			currentLevel=levelData.RandomizeLevel(currentLevel);
		}
	}
	
	/// <summary>
	/// Settings for one level, as edited in the inspector. The last EnemyTimeLine entry is what
	/// sets LevelLength.
	/// </summary>
	[System.Serializable]
	public class LevelOptions{
		
		public LevelTypes levelType;
		public SpecialReward specialReward;
		
		public string levelName=string.Empty;
		
		public int EnemyTimeLineSize;
		
		public int FirstStarScore;
		public int SecondStarScore;
		public int ThirdStarScore;
		
		public List<EnemyManager.EnemySpawn> EnemyTimeLine=new List<EnemyManager.EnemySpawn>();
	}
}
