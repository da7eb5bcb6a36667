// The RoadOfRage scene (build index 1), built as the scripts expect it: three Player vehicles with
// their turrets, effects and special buttons, GameManager, InterfaceManager, EnemyManager with every
// unit and spawn marker, LevelData, the two pools and their prefabs, camera shake, sounds and HUD.
// The players come first so that their Start runs before GameManager's.
using System;
using UnityEngine;
using Unit = EnemyManager.EnemiesEnum;

namespace Host
{
	/// <summary>
	/// Builds the object graph of the game scene and wires the scripts' fields to it.
	/// </summary>
	static class GameScene
	{
		public static void Build()
		{
			GameObject camera = Make.Camera();
			Transform ui = Make.Object("UI Root").transform;
			Player[] players = new Player[3];
			// Slots 0 to 2 become Player1 to Player3, at x = -5, -3.5 and -2.
			for (int i = 0; i < 3; i++) players[i] = PlayerObject(i, ui);

			GameManager game = Make.Add<GameManager>("GameManager");
			// Camera shake sits on the camera made first.
			game.cameraShake = camera.AddComponent<CameraShake>();
			game.player = players[0];
			game.player2 = players[1];
			game.player3 = players[2];
			string[] backgrounds = { "Desert", "Industrial", "Frozen", "City", "Volcano" };
			// Each background prefab goes into the GameManager field named after it with
			// "Background" appended, such as DesertBackground.
			foreach (string b in backgrounds) typeof(GameManager).GetField(b + "Background").SetValue(game, Background(b + "Background"));

			InterfaceManager hud = Make.Add<InterfaceManager>("InterfaceManager");
			// The HUD and the game manager hold references to each other.
			game.interfaceManager = hud;
			hud.gameManager = game;
			hud.DistanceDriven = Make.Add<dfProgressBar>("Distance", ui, 0, 3.3f);
			hud.MoneyEarned = Make.Label("MoneyEarned", ui, "", 5, 3.3f);
			game.enemiesLeftLabel = Make.Label("EnemiesLeft", ui, "", -5, 3.3f);
			Make.Button("Pause", ui, "Pause", 6, 3.3f);
			Make.Button("Quit", ui, "Quit", 6, 2.8f).gameObject.AddComponent<Quit>();
			game.PauseScreen = Make.Sprite("PauseScreen", ui, "paused");
			Make.Button("Resume", game.PauseScreen.transform, "Resume");
			hud.rewardScreen = Make.Sprite("RewardScreen", ui);
			hud.Money = Make.Label("Money", hud.rewardScreen.transform);
			hud.VehicleReward = Make.Sprite("VehicleReward", hud.rewardScreen.transform, "new_vehicle_slot");
			// VehicleReward is deactivated, while LevelComplete stays active with IsVisible
			// cleared. The reward screen is deactivated only after its children are built.
			hud.VehicleReward.gameObject.SetActive(false);
			hud.LevelComplete = Make.Sprite("LevelComplete", hud.rewardScreen.transform, "cash_reward");
			hud.LevelComplete.IsVisible = false;
			// Continue gets the same Quit script as the Quit button, with quitReward set.
			Make.Button("Continue", hud.rewardScreen.transform, "Continue").gameObject.AddComponent<Quit>().quitReward = true;
			hud.rewardScreen.gameObject.SetActive(false);
			hud.LoadingScreen = Make.Sprite("LoadingScreen", ui, "loading");
			hud.LoadingScreen.gameObject.SetActive(false);
			// The UAV bar counts to 100 and starts with the component disabled.
			dfProgressBar uavBar = Make.Add<dfProgressBar>("UAVBar", ui);
			uavBar.MaxValue = 100;
			uavBar.gameObject.AddComponent<dfFollowObject>();
			uavBar.enabled = false;
			// The ad panel has no UI parent and sits at y = -3.3. Its Ad script is on a child with
			// a 2 by 1 box.
			GameObject ad = Make.Sprite("AdPanel", null, "house_ad", 0, -3.3f).gameObject;
			Make.Box(Make.Object("Ad", ad.transform), 2, 1).gameObject.AddComponent<Ad>();

			EnemyManager enemies = Make.Add<EnemyManager>("EnemyManager");
			game.enemyManager = enemies;
			PrefabPoolManager pools = Make.Add<PrefabPoolManager>("PrefabPoolManager");
			game.prefabPoolManager = pools;
			pools.enemyManager = enemies;
			pools.EnemyPool = Make.Add<PathologicalGames.SpawnPool>("EnemyPool", pools.transform);
			pools.FXPool = Make.Add<PathologicalGames.SpawnPool>("FXPool", pools.transform);
			BuildEnemies(enemies, pools);
			// Each player gets a particle prefab named after it, such as "Player1", pooled under
			// that name.
			foreach (Player p in players) Pool(pools.FXPool, Effect(p.name));

			LevelData levels = Make.Add<LevelData>("LevelData");
			game.levelData = levels;
			levels.WorldList = GameData.Levels();
			for (int i = 0; i < GameData.VehicleCount; i++)
			{
				levels.CarMaterials.Add(new LevelData.CarTypeMaterials());
				// Fifteen vehicles times five textures, each 256 by 128 RGB, named like "car3_4".
				for (int a = 0; a < 5; a++) levels.CarMaterials[i].variableStates.Add(new Texture2D(256, 128, TextureFormat.RGB24, false) { name = "car" + i + "_" + a });
			}
			// Five weapon sprites named after gunTypes values 0 to 4.
			for (int i = 0; i < 5; i++) levels.WeaponSprites.Add(new Sprite { name = ((GameClasses.gunTypes)i).ToString() });

			SoundManager sound = Make.Add<SoundManager>("SoundManager");
			// Eight AudioSource children, each assigned to the SoundManager field of the same
			// name.
			foreach (string s in new[] { "MachineGun", "Grenade", "Railgun", "Laser", "Rocketlauncher", "EnemyExplosion", "PlayerExplosion", "EMP" })
				typeof(SoundManager).GetField(s).SetValue(sound, Make.Add<AudioSource>(s, sound.transform));
			// The ground is a 30 by 0.4 box at y = -2.6 tagged Ground.
			Make.Box(Make.Object("Ground", null, 0, -2.6f, "Ground"), 30, 0.4f);
		}

		/// <summary>A vehicle slot: sprite, turret with its mounts, beam, effects, strike points, wheels,
		/// and on the HUD its special button and health bar.</summary>
		static Player PlayerObject(int slot, Transform ui)
		{
			// x is -5 + 1.5 × slot, so slot 2 sits at -2. The object is tagged Player.
			GameObject go = Make.Object("Player" + (slot + 1), null, -5 + 1.5f * slot, -1.5f, "Player");
			Player p = go.AddComponent<Player>();
			// The vehicle starts empty, with names blank and an Upgrades object, rather than null.
			p.myVehicle = new GameClasses.Vehicle { vehicleName = string.Empty, spriteName = string.Empty, myUpgrades = new GameClasses.Upgrades() };
			Make.Box(go, 1.4f, 1);
			p.RandomMovementSpeed = 0.5f;
			p.spritePlane = Make.Plane("Sprite", go.transform);
			p.Turret = Make.Object("Turret", go.transform, 0, 0.3f).transform;
			p.Turret.gameObject.AddComponent<Turret>();
			p.turretPlane = Make.Plane("TurretSprite", p.Turret);
			p.Muzzle = Make.Object("Muzzle", p.Turret, 0.6f, 0).transform;
			GameObject line = Make.Object("LineRenderer", go.transform);
			p.lineRenderer = line.AddComponent<LineRenderer>();
			line.AddComponent<MySpriteAnimation>();
			Transform mounts = Make.Object("VariableLocations", go.transform).transform;
			string[] kinds = { "Car", "Pickup", "Fourbyfour", "Schoolbus", "Truck" };
			// One mount per vehicle kind, each with a Turret child at height 0.25 + 0.05k; the
			// Truck mount (k = 4) sits at 0.45.
			for (int k = 0; k < kinds.Length; k++) Make.Object("Turret", Make.Object(kinds[k], mounts).transform, 0, 0.25f + 0.05f * k);
			p.FX_EMP = Make.Add<ParticleSystem>("FX_EMP", go.transform);
			p.FX_Shield = Make.Add<ParticleSystem>("FX_Shield", go.transform);
			p.FX_Laser = Make.Add<ParticleSystem>("FX_Laser", p.Muzzle);
			Make.Add<ParticleSystem>("Sparks", p.FX_Laser.transform);
			Make.Add<ParticleSystem>("Glow", p.FX_Laser.transform);
			p.AirSupportLocations = Make.Object("AirSupportLocations", go.transform).transform;
			// Four From points at x = -2, 0, 2 and 4 and y = 5, each with a To child offset by (4,
			// -6.5).
			for (int i = 0; i < 4; i++) Make.Object("To", Make.Object("From" + i, p.AirSupportLocations, 2 * i - 2, 5).transform, 4, -6.5f);
			p.Target = Make.Object("Target", go.transform);
			// Two wheels at x = -0.5 and 0.5, y = -0.5.
			for (int i = 0; i < 2; i++) Make.Add<Wheels>("Wheel" + (i + 1), go.transform, i - 0.5f, -0.5f);

			// Each special button sits under its own vehicle's x, at y = -3.2.
			dfButton button = Make.Button("SpecialButton" + (slot + 1), ui, string.Empty, -5 + 1.5f * slot, -3.2f);
			SpecialButton special = button.gameObject.AddComponent<SpecialButton>();
			special.sprite = button;
			special.cooldown = Make.Add<dfRadialSprite>("Cooldown", button.transform);
			// The cooldown sprite starts hidden and the disabled sprite's component starts
			// disabled.
			special.cooldown.IsVisible = false;
			special.amount = Make.Label("Amount", button.transform);
			special.Icon = Make.Sprite("Icon", button.transform);
			special.disabledSprite = Make.Sprite("Disabled", button.transform, "disabled");
			special.disabledSprite.enabled = false;
			p.specialButton = special;
			p.VehicleHealth = Make.Add<dfProgressBar>("VehicleHealth" + (slot + 1), ui);
			// The health bar follows its vehicle's transform.
			p.VehicleHealth.gameObject.AddComponent<Follow>().target = go.transform;
			return p;
		}

		/// <summary>A background with its layers sorted, and a start line that slides away.</summary>
		static GameObject Background(string name)
		{
			GameObject go = Make.Plane(name, null);
			go.AddComponent<LayerSort>();
			for (int i = 0; i < 2; i++) Make.Plane("Layer" + i, go.transform);
			StartLayer start = Make.Plane("StartLine", go.transform).AddComponent<StartLayer>();
			start.startingSpeed = 3;
			start.resetAt = -10;
			return Make.Prefab(go);
		}

		static GameObject Effect(string name) { return Make.Prefab(Make.Add<ParticleSystem>(name).gameObject); }

		/// <summary>
		/// Prefabs are keyed by name, so a second prefab with the same name replaces the first.
		/// </summary>
		static void Pool(PathologicalGames.SpawnPool pool, GameObject prefab) { pool.prefabs[prefab.name] = prefab.transform; }

		/// <summary>Every unit the manager has a field for, each with its own prefab in the enemy pool.</summary>
		static void BuildEnemies(EnemyManager enemies, PrefabPoolManager pools)
		{
			enemies.EnemyContainer = Make.Object("EnemyContainer", enemies.transform).transform;
			enemies.ProjectileContainer = Make.Object("ProjectileContainer", enemies.transform).transform;
			string[] markers = { "GroundSpawn", "GroundMax", "GroundMin", "AirSpawnMin", "AirSpawnMax", "AirTopLeft", "AirBotRight", "UAVSpawn", "UAVTopLeft", "UAVBotRight",
				"AirLeftSpawnMax", "AirLeftSpawnMin", "AirLeftBotRight", "AirLeftTopLeft", "BossSpawn", "BossPosition" };
			// Values are x, y pairs in marker order: GroundSpawn at (8, -1.5), BossPosition at (4,
			// -1.3). There are 16 markers and 32 values.
			float[] xy = { 8, -1.5f, 5, -1.5f, 1, -1.5f, 8, 1, 8, 3, 5, 3, 1, 1, -4, 3, -2, 3, -6, 1.5f, -8, 3, -8, 1, -6, 1, -3, 3, 9, -1.3f, 4, -1.3f };
			for (int i = 0; i < markers.Length; i++)
				typeof(EnemyManager).GetField(markers[i]).SetValue(enemies, Make.Object(markers[i], enemies.transform, xy[2 * i], xy[2 * i + 1]).transform);

			// One explosion, one big explosion, one rocket, one grenade and one barrel prefab are
			// shared by every unit.
			GameObject explosion = Effect("Explosion"), mega = Effect("MegaExplosion");
			Pool(pools.FXPool, explosion);
			Pool(pools.FXPool, mega);
			GameObject rocket = GameData.ProjectilePrefab("EnemyRocket", true, false);
			GameObject grenade = GameData.ProjectilePrefab("EnemyGrenade", false, true);
			GameObject barrel = BarrelPrefab();
			foreach (Unit u in Enum.GetValues(typeof(Unit)))
			{
				System.Reflection.FieldInfo field = typeof(EnemyManager).GetField(u.ToString());
				// Enum values without an EnemyManager field of the same name get no data and no
				// prefab.
				if (field == null) continue;
				EnemyManager.EnemyUnit unit = GameData.UnitData(u, explosion, mega, rocket, grenade, barrel);
				// Settings are made first because EnemyPrefab reads canFly, hasChild and
				// specialFunction from them.
				unit.prefab = EnemyPrefab(u, unit);
				field.SetValue(enemies, unit);
				Pool(pools.EnemyPool, unit.prefab);
				// The boss robot's extra parts are added to its prefab after it is pooled.
				if (unit.prefab.GetComponent<BossRobot>() != null) BossParts(unit.prefab.GetComponent<BossRobot>(), unit);
			}
		}

		static GameObject BarrelPrefab()
		{
			// The barrel is tagged DestructableProjectile. Its hit effect removes itself after 1.
			GameObject go = Make.Object("Barrel", null, 0, 0, "DestructableProjectile");
			Barrel barrel = go.AddComponent<Barrel>();
			barrel.speed = 2;
			barrel.destroyTime = 6;
			barrel.destroyable = true;
			GameObject hit = Make.Object("BarrelHit");
			hit.AddComponent<DestroyExplosion>().destroyTime = 1;
			barrel.destroyEffect = Make.Prefab(hit);
			go.AddComponent<Rigidbody>();
			go.AddComponent<GrenadeRotation>();
			Make.Box(go, 0.5f, 0.5f);
			Make.Plane("Sprite", go.transform);
			return Make.Prefab(go);
		}

		/// <summary>An enemy shaped by its unit's settings: the script, a collider tagged Obstacle, sprite,
		/// fire points, beam, special effect and fall point; a "Shield" child where the unit carries one;
		/// a heal blob on healers.</summary>
		static GameObject EnemyPrefab(Unit u, EnemyManager.EnemyUnit unit)
		{
			bool flies = unit.canFly;
			// Flying units start at y = 2 and ground units at y = -1.5. Both are tagged Obstacle.
			GameObject go = Make.Object(u.ToString(), null, 0, flies ? 2 : -1.5f, "Obstacle");
			Enemy enemy = u == Unit.BossRobot ? go.AddComponent<BossRobot>() : go.AddComponent<Enemy>();
			enemy.myType = u;
			// Fliers get a 1.2 by 0.8 box and ground units a 1.4 by 1.5 box.
			Make.Box(go, flies ? 1.2f : 1.4f, flies ? 0.8f : 1.5f);
			enemy.sprite = Make.Plane("Sprite", go.transform);
			Make.Object("FirePosition", go.transform, -0.7f, 0.2f);
			Make.Object("SpecialFirePosition", go.transform, -0.5f, 0.5f);
			Make.Object("LineRenderer", go.transform).AddComponent<LineRenderer>();
			Make.Add<ParticleSystem>("SpecialEffect", go.transform);
			Make.Object("FallPosition", go.transform, 0, -0.4f);
			Unit child = GameData.ChildOf(u);
			if (unit.hasChild)
			{
				// The child sits at x = -1 and starts inactive. An ArmRobot child gets Wall, and
				// every other child gets Shield.
				GameObject shield = Make.Object("Shield", go.transform, -1, 0, "Obstacle");
				Enemy part = shield.AddComponent<Enemy>();
				part.myType = child;
				part.sprite = Make.Plane("Sprite", shield.transform);
				Make.Box(shield, 0.4f, 1.6f);
				if (child == Unit.ArmRobot) shield.AddComponent<Wall>();
				else shield.AddComponent<Shield>();
				shield.SetActive(false);
			}
			// Only healers, Pickup2 and Pickup3, get a heal blob at (-2, 1) aimed left at their
			// own transform.
			if (unit.specialFunction == EnemyManager.SpecialFunction.Healing)
			{
				HealBlob blob = Make.Add<HealBlob>("HealBlob", go.transform, -2, 1);
				blob.target = go.transform;
				blob.direction = -Vector3.right;
			}
			return Make.Prefab(go);
		}

		/// <summary>The boss robot's three parts: head, middle and bottom, each with its box and weapon.</summary>
		static void BossParts(BossRobot boss, EnemyManager.EnemyUnit unit)
		{
			Transform t = boss.transform;
			// The top part reuses the sprite and root box collider made by EnemyPrefab.
			boss.Top = boss.sprite;
			boss.TopBox = boss.GetComponent<BoxCollider>();
			boss.Middle = Make.Plane("Middle", t);
			boss.Bottom = Make.Plane("Bottom", t);
			boss.MiddleBox = Make.Box(boss.Middle, 1.4f, 1.3f);
			boss.BottomBox = Make.Box(boss.Bottom, 1.4f, 1);
			boss.MiddleBox.center = new Vector3(0, -0.1f, 0);
			boss.BottomBox.center = new Vector3(0, -0.25f, 0);
			// The middle and bottom parts and the laser effect all start inactive.
			boss.Middle.SetActive(false);
			boss.Bottom.SetActive(false);
			boss.middleFirePosition = Make.Object("MiddleFirePosition", t, -0.7f, 0).transform;
			boss.bottomFirePosition = Make.Object("BottomFirePosition", t, -0.7f, -0.4f).transform;
			boss.FX_Laser = Make.Add<ParticleSystem>("FX_Laser", t);
			boss.FX_Laser.gameObject.SetActive(false);
			// The middle weapon does twice the boss's damage at frequency 1, and the bottom weapon
			// three times at 0.5. Both share the boss's beam material.
			boss.middleUnit = new EnemyManager.EnemyUnit { damage = unit.damage * 2, shootFrequency = 1, LineRendererMaterial = unit.LineRendererMaterial };
			boss.bottomUnit = new EnemyManager.EnemyUnit { damage = unit.damage * 3, shootFrequency = 0.5f, LineRendererMaterial = unit.LineRendererMaterial };
		}
	}
}
