// The host's inspector data: vehicles, guns, specials and cost tables (the GameClasses prefab),
// the account prefab, enemy units and the 5 worlds x 25 levels. Plain values, made in loops.
using System.Collections.Generic;
using UnityEngine;
using Spawn = EnemyManager.EnemySpawn;
using Unit = EnemyManager.EnemiesEnum;

namespace Host
{
	/// <summary>
	/// Builds the data objects the scene scripts read: the GameClasses prefab, the account, the
	/// settings for each enemy unit and the level lists.
	/// </summary>
	static class GameData
	{
		/// <summary>
		/// The four vehicle arrays run in parallel by vehicle index. vehicleFields names the
		/// GameClasses field that receives each vehicle, and the others give its name, gun and
		/// special. All four need 15 entries.
		/// </summary>
		static readonly string[] vehicleFields = { "Car", "Car2", "Car3", "Pickup", "Pickup2", "Pickup3", "Fourbyfour", "Fourbyfour2", "Fourbyfour3", "Schoolbus", "Schoolbus2", "Schoolbus3", "Truck", "Truck2", "Truck3" };
		static readonly string[] vehicleNames = { "Car1", "Car2", "Car3", "Pickup1", "Pickup2", "Pickup3", "FourbyFour1", "FourbyFour2", "FourbyFour3", "Bus1", "Bus2", "Bus3", "Truck1", "Truck2", "Truck3" };
		static readonly GameClasses.gunTypes[] vehicleGuns = { GameClasses.gunTypes.MachineGun, GameClasses.gunTypes.Laser, GameClasses.gunTypes.GrenadeLauncher,
			GameClasses.gunTypes.RocketLauncher, GameClasses.gunTypes.MachineGun, GameClasses.gunTypes.RailGun, GameClasses.gunTypes.Laser, GameClasses.gunTypes.GrenadeLauncher,
			GameClasses.gunTypes.RocketLauncher, GameClasses.gunTypes.RailGun, GameClasses.gunTypes.MachineGun, GameClasses.gunTypes.Laser,
			GameClasses.gunTypes.RailGun, GameClasses.gunTypes.RocketLauncher, GameClasses.gunTypes.Laser };
		static readonly GameClasses.specialTypes[] vehicleSpecials = { GameClasses.specialTypes.HomingMissile, GameClasses.specialTypes.Shield, GameClasses.specialTypes.Healing,
			GameClasses.specialTypes.AirSupport, GameClasses.specialTypes.EMP, GameClasses.specialTypes.StopTime, GameClasses.specialTypes.UAVBot, GameClasses.specialTypes.Shield,
			GameClasses.specialTypes.HomingMissile, GameClasses.specialTypes.AirSupport, GameClasses.specialTypes.Healing, GameClasses.specialTypes.EMP,
			GameClasses.specialTypes.StopTime, GameClasses.specialTypes.Healing, GameClasses.specialTypes.UAVBot };

		/// <summary>
		/// GameScene uses this count to make one set of car materials per vehicle.
		/// </summary>
		public static int VehicleCount { get { return vehicleNames.Length; } }

		/// <summary>The GameClasses prefab: 15 vehicles (the trucks adjustable), 5 guns, 7 specials, cost and damage tables.</summary>
		public static GameObject GameClassesPrefab()
		{
			GameObject go = Make.Object("GameClasses");
			GameClasses classes = go.AddComponent<GameClasses>();
			// Arguments are frequency, damage, line thickness, collidable, projectile, projectile
			// speed and base cost. Guns given no projectile get shootsProjectiles false.
			classes.machineGun = Gun(0.15f, 4, 0.5f, true, null, 0, 400);
			classes.rocketLauncher = Gun(1.2f, 30, 1, true, ProjectilePrefab("Rocket", true, false), 12, 600);
			classes.grenadeLauncher = Gun(1f, 25, 1, true, ProjectilePrefab("Grenade", false, true), 0, 500);
			classes.railGun = Gun(1.5f, 40, 1.5f, false, null, 0, 800);
			classes.laser = Gun(0.1f, 2, 0.8f, true, null, 0, 700);
			classes.AirSupport = Special(GameClasses.specialTypes.AirSupport, true, 10, 20, ProjectilePrefab("AirMissile", true, false));
			classes.StopTime = Special(GameClasses.specialTypes.StopTime, true, 12, 0, null);
			classes.Shield = Special(GameClasses.specialTypes.Shield, false, 6, 0, null);
			// Shield strength is not one of Special's arguments, so it is set afterwards.
			classes.Shield.shieldStrength = 50;
			classes.HomingMissile = Special(GameClasses.specialTypes.HomingMissile, false, 6, 30, ProjectilePrefab("HomingMissile", true, false));
			classes.EMP = Special(GameClasses.specialTypes.EMP, true, 12, 0, null);
			classes.Healing = Special(GameClasses.specialTypes.Healing, false, 8, 15, null);
			classes.UAVBot = Special(GameClasses.specialTypes.UAVBot, true, 15, 3, UavPrefab());
			// The chained assignment gives both StopTime and EMP an effect length of 4.
			classes.StopTime.effectLength = classes.EMP.effectLength = 4;
			classes.UAVBot.effectLength = 8;
			classes.ArmorUpgradeCost = new List<int> { 500, 1000, 2000, 4000 };
			classes.WeaponDamage = new List<float> { 1, 1.25f, 1.5f, 1.75f, 2 };
			classes.SpecialDamage = new List<float> { 1, 1.25f, 1.5f, 1.75f, 2 };
			for (int i = 0; i < vehicleNames.Length; i++)
			{
				// Only index 0 starts unlocked. carModifier grows by 0.2 per index, so Truck3 (i =
				// 14) gets 3.8. spriteName is the lowercased name plus an underscore, so "Bus1"
				// becomes "bus1_".
				GameClasses.Vehicle v = new GameClasses.Vehicle { vehicleName = vehicleNames[i], CarID = i, unlocked = i == 0, gunType = vehicleGuns[i], specialType = vehicleSpecials[i],
					spriteName = vehicleNames[i].ToLower() + "_", carModifier = 1 + i * 0.2f, myUpgrades = new GameClasses.Upgrades() };
				// The price doubles with each vehicle: 2.5 for i = 0, 5 for i = 1, 40960 for i =
				// 14.
				v.myUpgrades.unlockPrice = 2.5f * (1 << i);
				// Only indices 12 to 14 get adjustable loadouts: Truck, Truck2 and Truck3.
				v.myUpgrades.hasAdjustableLoadout = i >= 12;
				// Each vehicle gets five armor ratings of 100 + 40i + 30a. Car1 gets 100 to 220 in
				// steps of 30, and Truck3 gets 660 to 780.
				for (int a = 0; a < 5; a++) v.myUpgrades.ArmorRating.Add(100 + 40 * i + 30 * a);
				if (v.myUpgrades.hasAdjustableLoadout)
				{
					v.myUpgrades.UnlockedWeapons = new List<bool> { false, false, false, false, false };
					v.myUpgrades.UnlockedSpecials = new List<bool> { false, false, false, false, false, false, false };
					// The chained assignment unlocks the vehicle's own gun and special. For Truck
					// (i = 12) that is RailGun and StopTime. The casts index lists of 5 and 7
					// entries, so gunTypes values must lie in 0 to 4 and specialTypes values in 0
					// to 6.
					v.myUpgrades.UnlockedWeapons[(int)v.gunType] = v.myUpgrades.UnlockedSpecials[(int)v.specialType] = true;
					v.myUpgrades.AdjustableWeaponUpgradeCount = new List<int> { 1, 1, 1, 1, 1 };
					v.myUpgrades.AdjustableSpecialUpgradeCount = new List<int> { 1, 1, 1, 1, 1, 1, 1 };
				}
				// The field is found by name, so each vehicleFields entry must match a public
				// GameClasses field.
				typeof(GameClasses).GetField(vehicleFields[i]).SetValue(classes, v);
			}
			return Make.Prefab(go);
		}

		static GameClasses.Gun Gun(float frequency, float damage, float thickness, bool collidable, GameObject projectile, float speed, int cost)
		{
			// Every gun lives 3 seconds. Its four upgrade costs double from the base: the machine
			// gun costs 400, 800, 1600 and 3200.
			return new GameClasses.Gun { frequency = frequency, damage = damage, lineThickness = thickness, collidable = collidable, projectile = projectile,
				shootsProjectiles = projectile != null, projectileSpeed = speed, lifeTime = 3, LineRendererMaterial = new Material { name = "beam" },
				WeaponUpgradeCost = new List<int> { cost, cost * 2, cost * 4, cost * 8 } };
		}

		static GameClasses.Special Special(GameClasses.specialTypes type, bool usable, float cooldown, float damage, GameObject prefab)
		{
			// Every special starts with amount 1 and has the same four upgrade costs.
			return new GameClasses.Special { thisType = type, usable = usable, cooldown = cooldown, damage = damage, objectPrefab = prefab, amount = 1,
				SpecialUpgradeCost = new List<int> { 450, 900, 1800, 3600 } };
		}

		/// <summary>A shot: Projectile with a sprite, a body and collider, and a hit effect that removes itself.</summary>
		public static GameObject ProjectilePrefab(string name, bool rocket, bool grenade)
		{
			GameObject go = Make.Object(name);
			Projectile p = go.AddComponent<Projectile>();
			p.isRocket = rocket;
			p.sprite = Make.Plane("Sprite", go.transform);
			GameObject hit = Make.Object(name + "Hit");
			// The hit effect is a separate prefab with a Destroy component, referenced by the
			// projectile.
			hit.AddComponent<Destroy>();
			p.destroyEffect = Make.Prefab(hit);
			go.AddComponent<Rigidbody>();
			// Every shot gets a Rigidbody and a 0.4 by 0.4 box. Only grenades get GrenadeRotation,
			// and the rocket flag only sets isRocket.
			Make.Box(go, 0.4f, 0.4f);
			if (grenade) go.AddComponent<GrenadeRotation>();
			return Make.Prefab(go);
		}

		static GameObject UavPrefab()
		{
			GameObject go = Make.Object("UAV");
			UAV uav = go.AddComponent<UAV>();
			uav.turret = Make.Plane("Turret", go.transform);
			// The muzzle sits 0.4 along x from the UAV's turret.
			uav.Muzzle = Make.Object("Muzzle", uav.turret.transform, 0.4f, 0).transform;
			GameObject line = Make.Object("UAVBeam");
			line.AddComponent<LineRenderer>();
			uav.LineRendererPrefab = Make.Prefab(line);
			return Make.Prefab(go);
		}

		/// <summary>The account prefab: 5 worlds of 25 level scores; empty slots.</summary>
		public static Account AccountPrefab()
		{
			GameObject go = Make.Object("Account");
			Account account = go.AddComponent<Account>();
			// Five worlds of 25 level scores each, matching the shape of Levels().
			for (int w = 0; w < 5; w++)
			{
				account.WorldList.Add(new Account.World());
				for (int l = 0; l < 25; l++) account.WorldList[w].levelList.Add(new Account.LevelScore());
			}
			// The three selected-vehicle slots start as empty-named vehicles that have an Upgrades
			// object, rather than as null.
			account.selectedVehicle = Empty();
			account.selectedVehicle2 = Empty();
			account.selectedVehicle3 = Empty();
			// The result of Make.Prefab is not used; the Account added to go is what gets
			// returned.
			Make.Prefab(go);
			return account;
		}

		static GameClasses.Vehicle Empty() { return new GameClasses.Vehicle { vehicleName = string.Empty, spriteName = string.Empty, myUpgrades = new GameClasses.Upgrades() }; }

		// ---- enemies and levels (RoadOfRage) -------------------------------------------------

		static bool Named(Unit u, params string[] parts) { foreach (string p in parts) if (u.ToString().Contains(p)) return true; return false; }

		/// <summary>Every unit's settings; what a unit does follows from its name.</summary>
		public static EnemyManager.EnemyUnit UnitData(Unit u, GameObject explosion, GameObject megaExplosion, GameObject rocket, GameObject grenade, GameObject barrel)
		{
			// The tier is the enum value divided by 6, so values 0 to 5 are tier 0 and 6 to 11 are
			// tier 1. At tier 3, health is 45, damage 2.5 (the division by 2f keeps the half) and
			// reward modifier 2.5.
			int tier = (int)u / 6;
			EnemyManager.EnemyUnit unit = new EnemyManager.EnemyUnit { health = 15 + 10 * tier, damage = 1 + tier / 2f, shootFrequency = 2, shootDelay = 1,
				rewardModifier = 1 + tier * 0.5f, speed = 1, canMove = true, destroyEffect = explosion, LineRendererMaterial = new Material { name = "enemy beam" } };
			// Name tests look for substrings, so "Jetpack" also covers Jetpack2 and Jetpack3, and
			// "Jetfighter" covers JetfighterRed.
			unit.canFly = Named(u, "Jetpack", "Helicopter", "Apache", "Airfighter", "Jetfighter", "Transport");
			unit.spawnsRight = !Named(u, "Jetpack2", "Airfighter2");
			// "Apache" also matches Apache2, and "Rockets" matches ArmoredVehicleRockets. "Tank"
			// on the next line matches Tank2, Tank3 and BossTank, giving them grenades at speed
			// 90.
			if (Named(u, "Rockets", "Apache")) { unit.shootsProjectiles = true; unit.projectile = rocket; }
			if (Named(u, "Grenadelauncher", "Tank")) { unit.shootsProjectiles = true; unit.projectile = grenade; unit.projectileSpeed = 90; }
			// Only these three units throw barrels, three at a time at speed 120.
			if (u == Unit.Truck || u == Unit.Truck2 || u == Unit.Pickup4)
			{
				unit.shootsProjectiles = true;
				unit.projectile = barrel;
				unit.projectileSpeed = 120;
				unit.specialFunctionSecond = EnemyManager.SpecialFunction.MultipleProjectiles;
				unit.specialAmount = 3;
			}
			// The switch runs after the name rules, so its values override them; for example,
			// transports end with damage 0.
			switch (u)
			{
				case Unit.Transport: case Unit.Transport2:
					unit.specialFunction = u == Unit.Transport ? EnemyManager.SpecialFunction.SpawnEnemies : EnemyManager.SpecialFunction.SpawnEnemies2;
					unit.specialAmount = 2; unit.specialFrequency = 8; unit.specialDelay = 2; unit.damage = 0;
					break;
				case Unit.Monstertruck: case Unit.Monstertruck2: case Unit.SolarRobot: case Unit.BossSolarTruck:
					unit.hasChild = true;
					break;
				case Unit.MonsterTruckShield: case Unit.SolarRobotPanel: case Unit.BossSolarPanel: case Unit.ArmRobot:
					// Add-on parts are fixed in place, do no damage and have exactly 30 health. Of
					// these, the two solar panels also deflect energy.
					unit.isAddition = true; unit.clone = true; unit.canMove = false; unit.speed = 0; unit.damage = 0; unit.health = 30;
					if (u != Unit.MonsterTruckShield && u != Unit.ArmRobot) unit.specialFunction = EnemyManager.SpecialFunction.DeflectEnergy;
					break;
				case Unit.Tank2: case Unit.Tank3:
					unit.specialFunction = EnemyManager.SpecialFunction.Shield; unit.specialAmount = 30; unit.specialTickAmount = 0.05f;
					break;
				case Unit.Pickup2: case Unit.Pickup3:
					unit.specialFunction = EnemyManager.SpecialFunction.Healing; unit.specialAmount = 10; unit.specialFrequency = 3; unit.specialDelay = 2;
					break;
				case Unit.MonstertruckNuke:
					unit.specialFunction = EnemyManager.SpecialFunction.Creeper; unit.specialFunctionSecond = EnemyManager.SpecialFunction.Nuke;
					// The nuke truck stays in place with speed 1.5 and uses the big explosion when
					// destroyed.
					unit.specialAmount = 60; unit.specialFrequency = 6; unit.canMove = false; unit.speed = 1.5f; unit.damage = 0; unit.destroyEffect = megaExplosion;
					break;
				case Unit.Robot: case Unit.Robot2:
					unit.specialFunction = EnemyManager.SpecialFunction.Creeper; unit.specialFunctionSecond = EnemyManager.SpecialFunction.DropWall;
					unit.canFly = true; unit.canMove = false; unit.speed = 1.5f; unit.hasChild = true;
					break;
				case Unit.ArmoredVehicleRockets:
					unit.specialFunction = EnemyManager.SpecialFunction.DeflectProjectiles; unit.specialFrequency = 3; unit.specialDelay = 1;
					break;
				case Unit.Helicopter2: case Unit.JeepLaser:
					unit.specialFunction = EnemyManager.SpecialFunction.JamElectronics;
					break;
			}
			// The boss rule comes last, so it overrides the switch. BossSolarTruck keeps hasChild
			// but its special becomes BossTank. BossSolarPanel is excluded, so it stays a
			// DeflectEnergy add-on with 30 health.
			if (Named(u, "Boss") && u != Unit.BossSolarPanel)
			{
				unit.specialFunction = EnemyManager.SpecialFunction.BossTank;
				unit.health = 300; unit.canMove = false; unit.speed = 1; unit.shootFrequency = 1.5f; unit.destroyEffect = megaExplosion;
			}
			return unit;
		}

		/// <summary>The child unit a parent carries as its "Shield" child.</summary>
		public static Unit ChildOf(Unit u)
		{
			// Only these units map to their own child; every other unit gets MonsterTruckShield.
			// EnemyPrefab asks for every unit but builds the child only when hasChild is set.
			switch (u)
			{
				case Unit.SolarRobot: return Unit.SolarRobotPanel;
				case Unit.BossSolarTruck: return Unit.BossSolarPanel;
				case Unit.Robot: case Unit.Robot2: return Unit.ArmRobot;
				default: return Unit.MonsterTruckShield;
			}
		}

		/// <summary>World 1 goes through the unit kinds one level each; later levels mix a world's pool.
		/// Level 25 of each world has a boss.</summary>
		static readonly Unit[][] tour = {
			new[] { Unit.Soldier, Unit.Soldier, Unit.Soldier }, new[] { Unit.Jetpack, Unit.Soldier, Unit.Jetpack2 }, new[] { Unit.Truck, Unit.Soldier },
			new[] { Unit.Helicopter, Unit.JeepGrenadelauncher }, new[] { Unit.Transport, Unit.Soldier }, new[] { Unit.Monstertruck, Unit.Pickup },
			new[] { Unit.Tank2, Unit.Pickup2, Unit.Soldier }, new[] { Unit.MonstertruckNuke, Unit.Soldier }, new[] { Unit.Robot, Unit.Soldier },
			new[] { Unit.ArmoredVehicleRockets, Unit.Soldier }, new[] { Unit.SolarRobot, Unit.Soldier }, new[] { Unit.Helicopter2, Unit.Soldier },
			new[] { Unit.Transport2, Unit.Soldier }, new[] { Unit.BossTank }, new[] { Unit.BossRobot } };
		/// <summary>
		/// One pool of six units per world, indexed by world.
		/// </summary>
		static readonly Unit[][] pools = {
			new[] { Unit.Soldier, Unit.Jetpack, Unit.Truck, Unit.Helicopter, Unit.Pickup, Unit.Apache },
			new[] { Unit.Tank, Unit.Airfighter, Unit.ArmoredVehicleMachinegun, Unit.MissileTruckLaser, Unit.Pickup3, Unit.JeepMachinegun },
			new[] { Unit.Tank2, Unit.Buggy, Unit.SoldierLaser, Unit.JetfighterRed, Unit.JeepLaser, Unit.Monstertruck },
			new[] { Unit.Jetpack3, Unit.Truck2, Unit.Apache2, Unit.Pickup4, Unit.BatteryTruckLaser2, Unit.Soldier3 },
			new[] { Unit.Tank3, Unit.Airfighter2, Unit.Robot2, Unit.Monstertruck2, Unit.Helicopter2, Unit.JetfighterLaser2 } };
		/// <summary>
		/// One boss per world, indexed by world.
		/// </summary>
		static readonly Unit[] bosses = { Unit.BossTank, Unit.BossRobot, Unit.BossArmRobot, Unit.BossSolarTruck, Unit.BossTerminator };

		public static List<LevelData.World> Levels()
		{
			List<LevelData.World> worlds = new List<LevelData.World>();
			for (int w = 0; w < 5; w++)
			{
				LevelData.World world = new LevelData.World();
				for (int l = 0; l < 25; l++)
				{
					// levelType is the world index cast to the enum. All levels share the same
					// star thresholds.
					GameManager.LevelOptions level = new GameManager.LevelOptions { levelType = (GameManager.LevelTypes)w, levelName = "World " + (w + 1) + " Level " + (l + 1),
						FirstStarScore = 100, SecondStarScore = 200, ThirdStarScore = 300 };
					Unit[] units;
					// Level 25 (l = 24) is checked first, so it is always the world's first pool
					// unit plus its boss. World 1 levels 1 to 15 follow the 15 tour entries.
					if (l == 24) units = new[] { pools[w][0], bosses[w] };
					else if (w == 0 && l < tour.Length) units = tour[l];
					else
					{
						// The unit count is 3 + l / 8: 3 for l = 0 to 7, 4 for l = 8 to 15, 5 for
						// l = 16 to 23. Units cycle through the pool starting at l. World 2 level
						// 6 (l = 5) takes indices 5, 0 and 1: JeepMachinegun, Tank and Airfighter.
						units = new Unit[3 + l / 8];
						for (int i = 0; i < units.Length; i++) units[i] = pools[w][(l + i) % pools[w].Length];
					}
					// One of each unit spawns, 4 apart from time 1, so three units appear at 1, 5
					// and 9.
					for (int i = 0; i < units.Length; i++) level.EnemyTimeLine.Add(new Spawn { enemyType = units[i], amount = 1, delay = 1, time = 1 + 4 * i });
					// The size is kept equal to the number of entries just added.
					level.EnemyTimeLineSize = units.Length;
					// World 1 level 5 rewards Vehicle2, world 1 level 10 rewards Vehicle3, and
					// world 4 level 25 rewards CashWorld4.
					if (w == 0 && l == 4) level.specialReward = GameManager.SpecialReward.Vehicle2;
					if (w == 0 && l == 9) level.specialReward = GameManager.SpecialReward.Vehicle3;
					if (w == 3 && l == 24) level.specialReward = GameManager.SpecialReward.CashWorld4;
					world.levelList.Add(level);
				}
				worlds.Add(world);
			}
			return worlds;
		}
	}
}
