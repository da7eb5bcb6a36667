/*
 * Starts world 0, level 0 with a chosen vehicle through Session.Level and checks that vehicle's
 * special: air support, stop time, EMP, shield, homing missile, healing or UAV. Specials are fired
 * by the Alpha1 key or button, or by setting specialTime to -100 so an automatic one fires on the
 * next update. EmptyTimeline and Put keep the enemies fixed and still, which makes the timings and
 * targets checkable.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using V = GameClasses.vehicleTypes;

public class SpecialTests
{
	[Fact]
	public void AirSupportRunsFromItsKeyAndTheButtonCountsDownAndShowsTheCooldown()
	{
		Session game = Session.Level(0, 0, V.Pickup21);
		Player player = game.Game.player;
		Assert.Equal("1", game.Get<dfLabel>("SpecialButton1/Amount").Text);
		game.Do("key Alpha1");
		// The key fires air-support missiles that carry the player's specialDamage at speed 45,
		// and the button's count drops from 1 to 0.
		Projectile missile = game.Game.ProjectileList.Select(p => p.GetComponent<Projectile>()).First(p => p.name.StartsWith("AirMissile"));
		Assert.Equal(player.specialDamage, missile.damage);
		Assert.Equal(45, missile.speed);
		Assert.Equal("0", game.Get<dfLabel>("SpecialButton1/Amount").Text);
		dfRadialSprite ring = game.Get<dfRadialSprite>("SpecialButton1/Cooldown");
		Assert.True(ring.IsShown);
		game.Do("wait 2.5");
		// 2.5 s into the cooldown, the ring is 70 to 80 percent full.
		Assert.InRange(ring.FillAmount, 0.7f, 0.8f);
		// Every missile counts here, whether it is still in flight or already shown as a hit: 15
		// in all.
		Assert.Equal(15, Engine.LiveObjects.Count(o => o.name.StartsWith("AirMissileHit")) + game.Game.ProjectileList.Count(p => p.name.StartsWith("AirMissile")));
		// With the count at 0, neither the key nor a click fires again, and the ring is empty.
		game.Do("wait 8", "key Alpha1", "click SpecialButton1");
		Assert.Equal(0, player.specialAmount);
		Assert.Equal(0, ring.FillAmount);
	}

	[Fact]
	public void StopTimeSlowsTheEnemiesAndHoldsTheTimelineForItsLength()
	{
		Session game = Session.Level(0, 0, V.Pickup23);
		game.EmptyTimeline();
		// One soldier spawn at 2 s shows whether the timeline is held during the freeze.
		game.Game.currentLevel.EnemyTimeLine.Add(new EnemyManager.EnemySpawn { enemyType = EnemyManager.EnemiesEnum.Soldier, amount = 1, time = 2 });
		Enemy tank = game.Put(game.Find<EnemyManager>().BossTank, 5, 2.8f);
		game.Do("key Alpha1");
		// Stop time slows the tank to 0.05 and sets frozenTimer to 4.
		Assert.Equal(0.05f, tank.speedModifier);
		Assert.Equal(4, game.Game.frozenTimer);
		game.Do("wait 3");
		Assert.Single(game.Game.currentLevel.EnemyTimeLine);
		// A tank put during the freeze gets 0.1 rather than 0.05.
		Assert.Equal(0.1f, game.Put(game.Find<EnemyManager>().BossTank, 4, 2.8f).speedModifier);
		game.Do("wait 1.5");
		// At 4.5 s the freeze is over and the tank is back to full speed.
		Assert.Equal(1, tank.speedModifier);
		game.Do("wait 1.5");
		// At 6 s the held spawn has run and left the timeline.
		Assert.Empty(game.Game.currentLevel.EnemyTimeLine);
	}

	[Fact]
	public void EmpDisablesEveryEnemyForItsLength()
	{
		Session game = Session.Level(0, 0, V.Pickup22);
		game.EmptyTimeline();
		Enemy soldier = game.Put(game.Find<EnemyManager>().Soldier, 5, 2);
		// The soldier gets damage 5 so any hit it lands during the EMP would show on the armor.
		soldier.thisUnit.damage = 5;
		game.Do("key Alpha1");
		Assert.True(soldier.disabled);
		Assert.True(game.Game.EMPActive);
		Assert.True(game.Game.player.FX_EMP.isPlaying);
		// An enemy put while the EMP is active starts disabled too.
		Assert.True(game.Put(game.Find<EnemyManager>().Soldier, 4, 2).disabled);
		game.Do("wait 3.9");
		// At 3.9 s the armor is still 260; by 4.1 s the soldier works again and the effect has
		// stopped.
		Assert.Equal(260, game.Game.player.myVehicle.armor);
		game.Do("wait 0.2");
		Assert.False(soldier.disabled);
		Assert.False(game.Game.player.FX_EMP.isPlaying);
	}

	[Fact]
	public void TheShieldTakesDamageFirstSendsTheOverflowToArmorAndRecharges()
	{
		Session game = Session.Level(0, 0, V.Car12);
		game.EmptyTimeline();
		Player player = game.Game.player;
		// A full shield is 50 * 1.2 = 60.
		float full = 50 * 1.2f;
		Assert.Equal(full, player.shield, 3);
		// 10 damage takes the shield to 50, and armor stays 140.
		player.GetDamage(10);
		Assert.Equal(full - 10, player.shield, 3);
		Assert.Equal(140, player.myVehicle.armor);
		// 55 damage uses up the last 50 of shield and sends the other 5 to armor: 140 - 5 = 135.
		player.GetDamage(full - 10 + 5);
		Assert.Equal(0, player.shield);
		Assert.Equal(135, player.myVehicle.armor);
		Assert.False(player.FX_Shield.isPlaying);
		game.Do("wait 1");
		// After 1 s the shield holds 60 * 60 / 12000 = 0.3, and the ring shows 0.3 / 60 = 0.005.
		Assert.Equal(60 * full / 12000, player.shield, 3);
		Assert.True(player.FX_Shield.isPlaying);
		Assert.Equal(player.shield / full, game.Get<dfRadialSprite>("SpecialButton1/Cooldown").FillAmount, 3);
		// From just below 60, 0.1 s of recharge stops at exactly 60.
		player.shield = full - 0.001f;
		game.Do("wait 0.1");
		Assert.Equal(full, player.shield);
	}

	[Fact]
	public void TheHomingMissileFiresItselfAtTheHealthiestEnemy()
	{
		Session game = Session.Level(0, 0, V.Car11);
		game.EmptyTimeline();
		EnemyManager enemies = game.Find<EnemyManager>();
		game.Put(enemies.Soldier, 4, -1.2f);
		Enemy strong = game.Put(enemies.BossTank, 5, 2);
		game.Game.player.specialTime = -100;
		game.Do("wait 0.05");
		// The homing missile is the only projectile, and it targets the boss tank rather than the
		// soldier.
		Projectile missile = game.Game.ProjectileList.Single().GetComponent<Projectile>();
		Assert.True(missile.homing);
		Assert.Equal(strong.transform, missile.target);
		Assert.Equal(game.Game.player.specialDamage, missile.damage);
		// Just after firing, the ring reads full to within 0.05 / 6.
		Assert.Equal(6, game.Get<dfRadialSprite>("SpecialButton1/Cooldown").FillAmount * 6, 1);
	}

	[Fact]
	public void HealingFiresItselfOnTheWeakestVehicleUpToItsMaximum()
	{
		// The convoy is back Car13 as player, middle Car11 as player2 and front Car12 as player3.
		Session game = Session.Level(0, 0, V.Car13, V.Car11, V.Car12);
		game.EmptyTimeline();
		GameManager manager = game.Game;
		float heal = manager.player.specialDamage;
		manager.player.myVehicle.armor = 170;
		manager.player2.myVehicle.armor = 50;
		manager.player3.myVehicle.armor = 100;
		manager.player.specialTime = -100;
		game.Do("wait 0.05");
		// Healing goes to player2, the vehicle with the lowest armor (50), and its health bar
		// shows the same value.
		Assert.Equal(50 + heal, manager.player2.myVehicle.armor);
		Assert.Equal(50 + heal, manager.player2.VehicleHealth.Value);
		manager.player.myVehicle.armor = 180;
		manager.player2.myVehicle.armor = 95;
		manager.player3.myVehicle.armor = 140;
		manager.player.specialTime = -100;
		game.Do("wait 0.05");
		// Player2 at 95 is still the weakest, and healing stops at 100 instead of adding the full
		// amount.
		Assert.Equal(100, manager.player2.myVehicle.armor);
		Assert.Equal(180, manager.player.myVehicle.armor);
	}

	[Fact]
	public void TheUavShootsTheHealthiestEnemyWhileItsBatteryLasts()
	{
		Session game = Session.Level(0, 0, V.Fourbyfour31);
		game.EmptyTimeline();
		EnemyManager enemies = game.Find<EnemyManager>();
		Enemy weak = game.Put(enemies.Soldier, 3, 2.8f), strong = game.Put(enemies.BossTank, 5, 2.8f);
		game.Do("key Alpha1");
		UAV uav = Object.FindObjectOfType(typeof(UAV)) as UAV;
		dfProgressBar bar = game.Get<dfProgressBar>("UAVBar");
		Assert.True(bar.enabled);
		Assert.Same(uav.gameObject, bar.GetComponent<dfFollowObject>().attach);
		game.Do("wait 1");
		// After 1 s the soldier is untouched, while the tank has taken 5 to 10 UAV hits from 300.
		Assert.Equal(15, weak.thisUnit.health);
		Assert.InRange(300 - strong.thisUnit.health, 5 * uav.damage, 10 * uav.damage);
		// The battery bar drains to 85 to 90 in the first second while it follows the UAV.
		Assert.InRange(bar.Value, 85, 90);
		Assert.True(Vector3.Distance(uav.transform.position, bar.transform.position) < 0.1f);
		game.Do("wait 7.1");
		// By 8.1 s the battery is gone: the UAV is destroyed and the bar is off.
		Assert.True(uav == null);
		Assert.False(bar.enabled);
	}
}
