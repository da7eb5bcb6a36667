/*
 * Places enemies at fixed points in an emptied level and checks how three weapons deal damage. A
 * beam stops at the first enemy on its ray, a railgun passes through every enemy on the ray, and a
 * grenade deals direct damage plus splash scaled by distance. Each test empties the timeline first
 * so only the placed enemies are present.
 */
using UnityEngine;
using Xunit;
using V = GameClasses.vehicleTypes;

public class GunTests
{
	[Fact]
	public void ACollidableBeamShootsDownABarrelAndHitsOnlyTheNearestEnemyOnTheTurretRay()
	{
		Session game = Session.Level(0, 0, V.Pickup22);
		game.EmptyTimeline();
		EnemyManager enemies = game.Find<EnemyManager>();
		Enemy near = game.Put(enemies.Soldier, 1, -1.2f), far = game.Put(enemies.Soldier, 4, -1.2f), above = game.Put(enemies.Soldier, 2, 2);
		// The truck's projectile is spawned under ProjectileContainer on the turret's line, so the
		// beam must destroy it within 0.3 seconds.
		GameObject barrel = (GameObject)Object.Instantiate(enemies.Truck.projectile, new Vector3(0, -1.2f, 0), Quaternion.identity);
		barrel.transform.parent = enemies.ProjectileContainer;
		game.Do("wait 0.3");
		Assert.True(barrel == null);
		// Soldiers start at 15 health; only the nearest one on the ray takes gunDamage, while the
		// one behind it and the one above stay full.
		Assert.Equal(15 - game.Game.player.gunDamage, near.thisUnit.health);
		Assert.Equal(15, far.thisUnit.health);
		Assert.Equal(15, above.thisUnit.health);
	}

	[Fact]
	public void TheRailgunHitsEveryEnemyOnTheRay()
	{
		Session game = Session.Level(0, 0, V.Pickup23);
		game.EmptyTimeline();
		EnemyManager enemies = game.Find<EnemyManager>();
		Enemy near = game.Put(enemies.BossTank, 1, -1.2f), far = game.Put(enemies.BossTank, 4, -1.2f);
		game.Do("wait 2.6");
		float damage = game.Game.player.gunDamage;
		Assert.Equal(300 - damage, near.thisUnit.health);
		Assert.Equal(300 - damage, far.thisUnit.health);
	}

	[Fact]
	public void AGrenadeFliesAtThePointerAndDealsDirectDamagePlusSplashThatFallsOffWithDistance()
	{
		Session game = Session.Level(0, 0, V.Car13);
		game.EmptyTimeline();
		EnemyManager enemies = game.Find<EnemyManager>();
		Enemy hit = game.Put(enemies.BossTank, 1, -1.2f), beside = game.Put(enemies.BossTank, 5, -1.2f), away = game.Put(enemies.BossTank, 1, 3.4f);
		game.Do("wait 2.2");
		float damage = game.Game.player.gunDamage;
		// Splash bounds as computed here: with gunDamage 27 the splash share is 13.5, so a
		// bystander takes 8 to 10 and the tank hit directly takes 35 to 40.5.
		Assert.InRange(300 - hit.thisUnit.health, damage + damage / 2 * 8 / 13.5f, damage + damage / 2);
		Assert.InRange(300 - beside.thisUnit.health, damage / 2 * 8 / 13.5f, damage / 2 * 10 / 13.5f);
		Assert.InRange(300 - away.thisUnit.health, damage / 2 * 8 / 13.5f, damage / 2 * 10 / 13.5f);
		// Every grenade has exploded and left the projectile list.
		Assert.Empty(game.Game.ProjectileList);
	}
}
