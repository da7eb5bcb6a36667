/*
 * Plays the game's sound effects from assigned audio sources, reached through a static instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{    
	public static SoundManager instance;               // Allows other scripts to call functions from SoundManager.             
	public AudioSource MachineGun;
	public AudioSource Grenade;
	public AudioSource Railgun;
	public AudioSource Laser;
	public AudioSource Rocketlauncher;
	
	public AudioSource EnemyExplosion;
	public AudioSource PlayerExplosion;
	
	public AudioSource EMP;
	
	// Use this for initialization
	void Start () {
		// instance stays null until this Start runs, so callers check it first.
		instance=this;
	}
	
	public void DoMachineGun()
	{
		// Only MachineGun and Laser are null-checked here; the other methods need their source
		// assigned.
		if(MachineGun!=null)MachineGun.Play();
	}
	
	public void DoGrenadeExplosion()
	{
		Grenade.Play();
	}
	
	public void DoRailGun()
	{
		Railgun.Play();
	}
	
	public void DoLaser()
	{
		if(Laser!=null)Laser.Play();
	}
	
	public void StopLaser()
	{
		Laser.Stop();
	}
	
	public void DoRocketLauncher()
	{
		Rocketlauncher.Play();
	}
	
	public void DoEnemyExplosion()
	{
		EnemyExplosion.Play();
	}
	
	public void DoPlayerExplosion()
	{
		PlayerExplosion.Play();
	}
	
	public void DoEMP()
	{
		EMP.Play();
	}
	
	public void DoHomingMissle()
	{
		// Homing missiles and air support reuse the rocket launcher sound.
		Rocketlauncher.Play();
	}
	
	public void DoAirSupport()
	{
		Rocketlauncher.Play();
	}
}
