/*
 * Places single enemies of many kinds in front of a convoy and checks their attacks, specials and
 * deaths. The kinds are beam and projectile shooters, barrel throwers, spawners, shield children,
 * own shields, healers, a nuke, a creeper's wall, projectile and energy deflectors, jammers and
 * the three-stage boss robot. Quiet builds level (0, 0) with the given convoy, or a single
 * Pickup22 when none is given, empties its timeline and parks the pointer. Unit looks up an enemy
 * type's unit in the EnemyManager, and Session.Put places it at the given coordinates.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using U = EnemyManager.EnemiesEnum;
using V = GameClasses.vehicleTypes;

public class EnemyTests
{
	static Session Quiet(params V[] convoy)
	{
		Session game = Session.Level(0, 0, convoy.Length == 0 ? new[] { V.Pickup22 } : convoy);
		game.EmptyTimeline();
		// "mouse 0 720" is the top-left screen corner: at 100 pixels per unit, 6.4 units left of
		// and 3.6 above the camera.
		game.Do("mouse 0 720");
		return game;
	}

	static EnemyManager.EnemyUnit Unit(Session game, U type) { return game.Find<EnemyManager>().GetEnemy(type); }

	[Fact]
	public void BeamShootersHitTheFrontVehicleWhichFlashesAndKillsShowExplosionsShakeAndSound()
	{
		Session game = Quiet(V.Car11, V.Car12);
		Enemy soldier = game.Put(Unit(game, U.Soldier), 3, -1.5f);
		soldier.thisUnit.damage = 2;
		game.Do("wait 1.1");
		// With two vehicles, the soldier locks on player2 rather than player.
		Assert.Same(game.Game.player2, soldier.player);
		Assert.Equal(140, game.Game.player2.myVehicle.armor);
		Assert.InRange(game.Game.player2.shield, 58, 58.1f);
		Assert.True(soldier.transform.Find("LineRenderer").gameObject.activeSelf);
		// A direct hit tints player2's sprite plane red, and it is white again 0.1 s later.
		game.Game.player2.GetImmediateDamage(5);
		Assert.Equal(Color.red, game.Game.player2.spritePlane.renderer.material.color);
		game.Do("wait 0.1");
		Assert.Equal(Color.white, game.Game.player2.spritePlane.renderer.material.color);

		// 20 damage kills the soldier. Its object is deactivated, an active Explosion clone
		// appears under FXPool, the camera shake is set to 0.1 and the explosion sound plays.
		soldier.GetDamage(20);
		Assert.False(soldier.gameObject.activeSelf);
		Assert.Contains(game.Get("FXPool").transform.Cast<Transform>(), t => t.name == "Explosion(Clone)" && t.gameObject.activeSelf);
		Assert.Equal(0.1f, game.Game.cameraShake.shake);
		Assert.True(SoundManager.instance.EnemyExplosion.isPlaying);
	}

	[Fact]
	public void ProjectileShootersAndBarrelThrowersHitTheConvoyAndBarrelsComeSeveralAtOnce()
	{
		Session game = Quiet();
		Enemy apache = game.Put(Unit(game, U.Apache), 3, 1);
		apache.thisUnit.damage = 3;
		game.Do("wait 1.5");
		Assert.Equal(257, game.Game.player.myVehicle.armor);

		Enemy truck = game.Put(Unit(game, U.Truck), 3, -1.5f);
		truck.thisUnit.damage = 4;
		apache.thisUnit.damage = 0;
		game.Do("wait 1.05");
		Barrel[] barrels = game.Find<EnemyManager>().ProjectileContainer.Cast<Transform>().Select(t => t.GetComponent<Barrel>()).ToArray();
		Assert.Equal(3, barrels.Length);
		// The three barrels are thrown together with x velocities 250/60 apart: about -5.833,
		// -1.667 and 2.5 units per second.
		Assert.Equal(new[] { -350f / 60, -100f / 60, 150f / 60 }, barrels.Select(b => b.rigidbody.velocity.x).ToArray(), (a, b) => System.Math.Abs(a - b) < 1e-4);
		game.Do("wait 2");
		// The apache now deals 0, so all the loss comes from barrels: two hits of 4 leave 257 - 8
		// = 249.
		Assert.Equal(257 - 2 * 4, game.Game.player.myVehicle.armor);
	}

	[Fact]
	public void SpawnersLaunchClonesThatDoNotCountAsKills()
	{
		Session game = Quiet();
		Enemy transport = game.Put(Unit(game, U.Transport), 3, 2);
		// EnemiesLeft is read before any clone exists. Killing both jetpack clones must leave it
		// unchanged.
		int left = game.Game.EnemiesLeft;
		game.Do("wait 2.5");
		Enemy[] jetpacks = game.Game.enemyManager.CurrentEnemies.Select(e => e.GetComponent<Enemy>()).Where(e => e != transport).ToArray();
		Assert.Equal(2, jetpacks.Length);
		Assert.All(jetpacks, j => Assert.True(j.thisUnit.clone));
		foreach (Enemy j in jetpacks) j.GetDamage(1000);
		Assert.Equal(left, game.Game.EnemiesLeft);
	}

	[Fact]
	public void AShieldChildIsOneEnemyInFrontOfItsCarrierAndLeavesTheListWhenDestroyed()
	{
		Session game = Quiet(V.Pickup22);
		Enemy truck = game.Put(Unit(game, U.Monstertruck), 3, -1.2f);
		Enemy shield = truck.transform.Find("Shield").GetComponent<Enemy>();
		// The monster truck and its Shield child count as two current enemies.
		Assert.Equal(2, game.Game.enemyManager.CurrentEnemies.Count);
		// "mouse 1280 240" aims 6.4 units right of and 1.2 below the camera. After 0.3 s the
		// shield has taken the hits while the truck keeps 25 health; the truck's health falls only
		// once the shield is gone.
		game.Do("mouse 1280 240", "wait 0.3");
		Assert.Equal(25, truck.thisUnit.health);
		Assert.True(shield.thisUnit.health < 30);
		shield.GetDamage(100);
		Assert.False(shield.gameObject.activeSelf);
		// After the shield is destroyed, the list holds only the truck.
		Assert.Equal(new[] { truck.gameObject }, game.Game.enemyManager.CurrentEnemies);
		game.Do("wait 0.3");
		Assert.True(truck.thisUnit.health < 25);
	}

	[Fact]
	public void LeavingTheLevelWithAShieldAliveRunsItsOnDisableWithoutError()
	{
		Session game = Quiet(V.Pickup22);
		game.Put(Unit(game, U.Monstertruck), 3, -1.2f);
		// Quitting with the shield still alive leads back, through Continue, to scene index 0. The
		// log must hold no NullReferenceException from the shield's OnDisable.
		game.Do("click Quit", "wait 1.5", "click Continue", "wait 1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.DoesNotContain("NullReferenceException", game.Log.ToString());
	}

	[Fact]
	public void ATypedCallReachesTheOverloadItsArgumentsConvertToAndRefusesOtherText()
	{
		Session game = Quiet();
		Enemy soldier = game.Put(Unit(game, U.Soldier), 3, -1.5f);
		string path = Host.Commands.PathOf(soldier.gameObject);
		// The first call converts "10" for the numeric GetDamage and takes 10 health, leaving 5.
		// "ten" converts for no overload and only logs an error.
		game.Do("call " + path + " Enemy.GetDamage 10", "call " + path + " Enemy.GetDamage ten");
		Assert.Equal(5, soldier.thisUnit.health);
		Assert.Contains("cannot convert the arguments of Enemy.GetDamage", game.Log.ToString());
	}

	[Fact]
	public void AnOwnShieldAbsorbsHitsPassesTheOverflowToHealthAndRegrows()
	{
		Session game = Quiet();
		Enemy tank = game.Put(Unit(game, U.Tank2), 3, -1.5f);
		Assert.True(tank.thisUnit.specialEffect.isPlaying);
		tank.GetDamage(20);
		// The first 20 leave the shield at 10 and health at 55. The next 15 use up the last 10 of
		// shield, the other 5 come off health, and the shield effect stops.
		Assert.Equal(10, tank.shield, 3);
		Assert.Equal(55, tank.thisUnit.health);
		tank.GetDamage(15);
		Assert.Equal(55 - 5, tank.thisUnit.health);
		Assert.False(tank.thisUnit.specialEffect.isPlaying);
		game.Do("wait 1");
		// After 1 s the shield has regrown to 60 × 0.05 = 3, and the effect plays again.
		Assert.Equal(60 * 0.05f, tank.shield, 2);
		Assert.True(tank.thisUnit.specialEffect.isPlaying);
	}

	[Fact]
	public void HealersHealTheMostDamagedEnemyButNotShieldsOrHealersUpToItsMaximum()
	{
		Session game = Quiet();
		EnemyManager enemies = game.Find<EnemyManager>();
		Enemy healer = game.Put(Unit(game, U.Pickup2), 4, -1.5f), other = game.Put(Unit(game, U.Pickup3), 5, -1.5f);
		Enemy hurt = game.Put(Unit(game, U.Soldier), 2, -1.5f), scratched = game.Put(Unit(game, U.Tank), 3, -1.5f);
		Enemy truck = game.Put(Unit(game, U.Monstertruck), 1, -1.5f);
		truck.transform.Find("Shield").GetComponent<Enemy>().thisUnit.health = 1;
		healer.thisUnit.health = other.thisUnit.health = 1;
		hurt.thisUnit.health = 5;
		scratched.thisUnit.health = 20;
		// Only the soldier and the tank may be healed: hurt goes from 5 to 15 and scratched from
		// 20 to 25. Both healers and the truck's shield stay at 1.
		game.Do("wait 2.2");
		Assert.Equal(15, hurt.thisUnit.health);
		Assert.Equal(25, scratched.thisUnit.health);
		Assert.Equal(1, healer.thisUnit.health);
		Assert.Equal(1, other.thisUnit.health);
		Assert.Equal(1, truck.transform.Find("Shield").GetComponent<Enemy>().thisUnit.health);
	}

	[Fact]
	public void ANukeCreeperBlowsUpWithDamageFallingOffOverItsRadius()
	{
		Session game = Quiet(V.Car11, V.Car13);
		Enemy creeper = game.Put(Unit(game, U.MonstertruckNuke), -2, -1.5f);
		Enemy near = game.Put(Unit(game, U.BossTank), 0, -1.5f), far = game.Put(Unit(game, U.BossTank), 5, -1.5f);
		Player front = game.Game.player2;
		// The distance from player2 to the creeper, measured before the blast, sets the expected
		// armor loss.
		float distance = Vector3.Distance(front.transform.position, creeper.transform.position);
		creeper.GetDamage(1000);
		Assert.False(creeper.gameObject.activeSelf);
		// Damage is 60 at the centre and falls linearly to 0 at radius 6. Near is 2 units away, so
		// it ends at 300 - 10 × 4 = 260; far is 7 units away and keeps 300.
		Assert.Equal(300 - 60 / 6f * 4, near.thisUnit.health, 3);
		Assert.Equal(300, far.thisUnit.health);
		// The front vehicle loses 10 for each unit it is inside the radius, so at distance 3 its
		// armor is 180 - 30 = 150.
		Assert.Equal(180 - 60 / 6f * (6 - distance), front.myVehicle.armor, 3);
	}

	[Fact]
	public void ACreeperReachingItsPointDropsItsWallToTheGroundAndCanBeHitOnceDown()
	{
		Session game = Quiet();
		Enemy robot = game.Put(Unit(game, U.Robot), 8, 3);
		robot.thisUnit.speed = 1.5f;
		Enemy wall = robot.transform.Find("Shield").GetComponent<Enemy>();
		Assert.NotNull(wall.GetComponent<Wall>());
		Assert.Contains(wall.gameObject, game.Game.enemyManager.CurrentEnemies);
		// Steps 0.05 s at a time, for at most 300 steps (15 s), until the robot starts its
		// one-shot special.
		for (int i = 0; i < 300 && !robot.doingOneShotSpecial; i++) game.Do("wait 0.05");
		Assert.False(robot.sprite.activeSelf);
		Assert.False(robot.collider.enabled);
		game.Do("wait 1");
		// A second later the robot has settled at y = -1.5 + 0.4 = -1.1, to one decimal place,
		// with its collider back on and the wall active.
		Assert.Equal(-1.5f + 0.4f, robot.transform.position.y, 1);
		Assert.True(robot.collider.enabled);
		Assert.True(wall.gameObject.activeInHierarchy);
		// Aiming right and waiting 20 s clears every enemy, the wall included.
		game.Do("mouse 1280 240", "wait 20");
		Assert.Empty(game.Game.enemyManager.CurrentEnemies);
		// Put is expected to hand back the same Robot instance, with its sprite, collider and
		// one-shot flag restored.
		Assert.Same(robot, game.Put(Unit(game, U.Robot), 8, 3));
		Assert.True(robot.sprite.activeSelf && robot.collider.enabled && !robot.doingOneShotSpecial);
	}

	[Fact]
	public void AProjectileDeflectorShootsDownTheConvoysShots()
	{
		Session game = Quiet(V.Car13);
		Enemy deflector = game.Put(Unit(game, U.ArmoredVehicleRockets), 5, 2);
		game.Do("mouse 1280 240", "wait 1.7");
		GameObject grenade = game.Game.ProjectileList.Single();
		game.Do("wait 0.25");
		// The grenade fired at 1.7 s must be destroyed within 0.25 s, while the deflector's line
		// renderer is shown.
		Assert.True(grenade == null);
		Assert.True(deflector.lineRenderer.gameObject.activeSelf);
		Assert.Empty(game.Game.ProjectileList);

		// With a second vehicle in the convoy, one projectile is still in flight at 1.8 s.
		game = Quiet(V.Car13, V.Fourbyfour32);
		game.Put(Unit(game, U.ArmoredVehicleRockets), 5, 2);
		game.Do("mouse 1280 240", "wait 1.8");
		Assert.Single(game.Game.ProjectileList);
	}

	[Fact]
	public void AnEnergyDeflectorSendsTheLaserBackAtTheConvoyAndStopsTheRailgun()
	{
		Session game = Quiet(V.Fourbyfour31);
		Enemy carrier = game.Put(Unit(game, U.SolarRobot), 3, -1.2f);
		Enemy panel = carrier.transform.Find("Shield").GetComponent<Enemy>();
		Assert.True(game.Game.DeflectorPresent);
		game.Put(Unit(game, U.BossTank), 6, -1.2f);
		game.Do("mouse 1280 240", "wait 0.3");
		// The panel keeps its 30 health and the laser comes back: the player's armor drops below
		// 340, and the carrier's beam starts between x 1.7 and 2.3.
		Assert.Equal(30, panel.thisUnit.health);
		Assert.True(game.Game.player.myVehicle.armor < 340);
		Assert.True(carrier.transform.Find("LineRenderer").gameObject.activeSelf);
		Assert.InRange(carrier.transform.Find("LineRenderer").GetComponent<LineRenderer>().positions[0].x, 1.7f, 2.3f);

		game = Quiet(V.Pickup23);
		carrier = game.Put(Unit(game, U.SolarRobot), 3, -1.2f);
		Enemy before = game.Put(Unit(game, U.BossTank), 0, -1.2f), behind = game.Put(Unit(game, U.BossTank), 5, -1.2f);
		game.Do("mouse 1280 240", "wait 2.6");
		// With a Pickup23, the boss tank in front of the carrier takes one gunDamage and the one
		// behind takes none, while the panel keeps 30.
		Assert.Equal(300 - game.Game.player.gunDamage, before.thisUnit.health);
		Assert.Equal(300, behind.thisUnit.health);
		Assert.Equal(30, carrier.transform.Find("Shield").GetComponent<Enemy>().thisUnit.health);
	}

	[Fact]
	public void JammersDisableTheSpecialButtonsUntilTheLastOneDies()
	{
		Session game = Quiet(V.Pickup22);
		Enemy first = game.Put(Unit(game, U.Helicopter2), 3, 2), second = game.Put(Unit(game, U.JeepLaser), 4, -1.5f);
		SpecialButton button = game.Get<SpecialButton>("SpecialButton1");
		// Either jammer alone keeps both special buttons disabled. Alpha1 cannot start the EMP
		// until the second jammer dies.
		Assert.True(button.disabledSprite.enabled);
		Assert.True(game.Get<dfSprite>("SpecialButton2/Disabled").IsShown);
		game.Do("key Alpha1");
		Assert.False(game.Game.EMPActive);
		first.GetDamage(1000);
		Assert.True(button.disabledSprite.enabled);
		second.GetDamage(1000);
		Assert.False(button.disabledSprite.enabled);
		game.Do("key Alpha1");
		Assert.True(game.Game.EMPActive);
	}

	[Fact]
	public void TheBossRobotLosesItsHeadBelowTwoThirdsItsMiddleBelowOneThirdThenDies()
	{
		Session game = Quiet();
		BossRobot boss = (BossRobot)game.Put(Unit(game, U.BossRobot), 4, -1.3f);
		// Damage is dealt in pairs around each threshold: 99 leaves the top part in place, and 2
		// more remove it.
		boss.GetDamage(99);
		Assert.True(boss.Top.activeSelf);
		boss.GetDamage(2);
		Assert.False(boss.Top.activeSelf);
		Assert.True(boss.Middle.activeSelf);
		// In the middle stage the boss uses the top box's size and fires from the middle fire
		// position.
		Assert.Equal(boss.MiddleBox.size, boss.TopBox.size);
		Assert.Same(boss.middleFirePosition, boss.firePosition);
		boss.GetDamage(100);
		Assert.True(boss.Bottom.activeSelf);
		Assert.True(boss.FX_Laser.isPlaying);
		// In the bottom stage the laser effect plays, and the damage switches to the bottom
		// unit's.
		Assert.Equal(boss.bottomUnit.damage, boss.thisUnit.damage);
		int left = game.Game.EnemiesLeft;
		boss.GetDamage(99);
		Assert.Contains(boss.gameObject, game.Game.enemyManager.CurrentEnemies);
		boss.GetDamage(2);
		// The last 2 damage removes the boss from the current enemies at once. The object is gone
		// one frame later, and EnemiesLeft drops by one.
		Assert.DoesNotContain(boss.gameObject, game.Game.enemyManager.CurrentEnemies);
		game.Do("wait 0.05");
		Assert.True(boss == null);
		Assert.Equal(left - 1, game.Game.EnemiesLeft);
	}
}
