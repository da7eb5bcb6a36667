/*
 * Drives levels through a Session and checks scene components frame by frame: the turret follows
 * the pointer, wheels turn, the track texture scrolls, the start line slides, the camera shakes
 * and settles, projectiles spin, hit effects remove themselves, and some objects outlive a scene
 * load. Each test moves time forward with "wait" commands and compares state from before and
 * after.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using V = GameClasses.vehicleTypes;

public class ComponentTests
{
	[Fact]
	public void TheLevelsComponentsTurnSlideSortAnimateFollowShakeAndSound()
	{
		Session game = Session.Level(0, 0, V.Car11);
		Player player = game.Game.player;
		game.Do("wait 0.05");
		Assert.Equal(1, player.Turret.right.x, 3);
		// Screen point (0, 720) is the top-left corner. At 720 / (2 × 3.6) = 100 pixels per unit,
		// it maps to 6.4 units left of and 3.6 above the camera, so the turret's right axis is
		// expected to swing up and to the left.
		game.Do("mouse 0 720", "wait 0.05");
		Assert.True(player.Turret.right.y > 0.3f && player.Turret.right.x < 0);
		Transform wheel = player.transform.Find("Wheel1");
		Quaternion turned = wheel.rotation;
		Vector2 offset = player.lineRenderer.material.textureOffset;
		GameObject background = GameObject.Find("DesertBackground(Clone)");
		Assert.Equal("Level", background.renderer.sortingLayerName);
		Assert.Equal(12, background.transform.Find("Layer1").renderer.sortingOrder);
		float start = background.transform.Find("StartLine").position.x;
		game.Do("wait 0.5");
		Assert.True(SoundManager.instance.MachineGun.isPlaying);
		Assert.NotEqual(turned.z, wheel.rotation.z);
		Assert.NotEqual(offset.x, player.lineRenderer.material.textureOffset.x);
		// The start line is expected to move 1.5 units left during the 0.5 s wait, that is 3 units
		// per second, checked to one decimal place.
		Assert.Equal(start - 1.5f, background.transform.Find("StartLine").position.x, 1);
		Assert.Equal(player.transform.position, game.Get("VehicleHealth1").transform.position);

		Transform camera = Camera.main.transform;
		Vector3 rest = camera.localPosition;
		// Killing a soldier outright is what starts the shake. The camera's local position must
		// differ one frame later and be back at rest after 3 s.
		game.Put(game.Find<EnemyManager>().Soldier, 3, 2).GetDamage(100);
		game.Do("wait 0.05");
		Assert.NotEqual(rest, camera.localPosition);
		game.Do("wait 3");
		Assert.Equal(rest, camera.localPosition);
		Assert.False(background.transform.Find("StartLine").gameObject.activeSelf);
	}

	[Fact]
	public void GrenadesAndBarrelsSpinAndHitEffectsRemoveThemselves()
	{
		Session game = Session.Level(0, 0, V.Car13);
		game.EmptyTimeline();
		game.Do("wait 1.7");
		GameObject grenade = game.Game.ProjectileList.Single();
		Quaternion before = grenade.transform.rotation;
		game.Do("wait 0.1");
		Assert.NotEqual(before.z, grenade.transform.rotation.z);

		game.Do("mouse 0 720");
		Enemy truck = game.Put(game.Find<EnemyManager>().Truck, 3, 2.5f);
		truck.thisUnit.damage = 1;
		game.Do("wait 1.05");
		Barrel barrel = game.Find<EnemyManager>().ProjectileContainer.GetChild(0).GetComponent<Barrel>();
		before = barrel.transform.rotation;
		game.Do("wait 0.1");
		Assert.NotEqual(before.z, barrel.transform.rotation.z);
		barrel.Destruct();
		GameObject hit = GameObject.Find("BarrelHit(Clone)");
		float x = hit.transform.position.x;
		game.Do("wait 0.5");
		// Exact equality: the barrel hit effect must stay where it appeared. It must then be gone
		// between 0.5 s and 1.1 s after the barrel is destroyed.
		Assert.True(hit.transform.position.x == x);
		game.Do("wait 0.6");
		Assert.True(hit == null);

		grenade.GetComponent<Projectile>().Destruct();
		Object[] effects = Object.FindObjectsOfType(typeof(Destroy));
		Assert.Contains(effects, e => e.name == "GrenadeHit(Clone)");
		// The grenade hit effects must still exist at 3.4 s and all be gone by 3.6 s, which
		// brackets their lifetime.
		game.Do("wait 3.4");
		Assert.All(effects, e => Assert.True(e != null));
		game.Do("wait 0.2");
		Assert.All(effects, e => Assert.True(e == null));
	}

	[Fact]
	public void TheThemeAndAnAdPanelOutliveASceneLoadAndAHealBlobFlashesItsHealer()
	{
		Session game = Session.Level(0, 0);
		Assert.NotNull(GameObject.Find("mainTheme"));
		game.EmptyTimeline();
		Enemy healer = game.Put(game.Find<EnemyManager>().Pickup2, 3, -1.5f);
		Assert.NotNull(healer.transform.Find("HealBlob"));
		game.Do("wait 0.02");
		Assert.Equal(Color.green, healer.sprite.renderer.material.color);
		Assert.Null(healer.transform.Find("HealBlob"));
		healer = game.Put(game.Find<EnemyManager>().Pickup2, 4, -1.5f);
		// Even moved 6 units up, the second blob is expected to be gone within 1.2 s.
		healer.transform.Find("HealBlob").localPosition = new Vector3(0, 6, 0);
		game.Do("wait 1.2");
		Assert.Null(healer.transform.Find("HealBlob"));

		game.Do("call AdPanel/Ad Ad.SetDestroy", "wait 1.2");
		Assert.Equal("Menu", Engine.SceneName);
		Assert.Null(GameObject.Find("SpecialButton1"));
		Assert.NotNull(GameObject.Find("mainTheme"));
		game.Do("click AdPanel/Ad");
		Assert.Null(GameObject.Find("AdPanel"));
	}
}
