/*
 * Spawns and despawns enemies and effects through two PathologicalGames spawn pools. A coroutine
 * returns each explosion to its pool after two seconds.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class PrefabPoolManager : MonoBehaviour {
	
	public SpawnPool EnemyPool;
	public SpawnPool FXPool;
	
	private float ExplosionLife=2;
	
	public EnemyManager enemyManager;
	
	public void despawnProjectile(Transform instance,GameObject destroyEffect)
	{
		SpawnExplosion(destroyEffect.name,instance.position);
		FXPool.Despawn(instance);
	}
	
	public Transform spawnEnemy(EnemyManager.EnemyUnit enemyUnit, Vector3 position)
	{
		// Spawns at the origin, then moves the instance and applies the prefab's own rotation
		// before EnemyManager.SetUnit sets up the unit.
		Transform instance=EnemyPool.Spawn(EnemyPool.prefabs[enemyUnit.prefab.name],Vector3.zero,Quaternion.identity);
		instance.position=position;
		instance.rotation=EnemyPool.prefabs[enemyUnit.prefab.name].rotation;
		enemyManager.SetUnit(enemyUnit,instance);
		
		return instance;
	}
	
	public void DespawnEnemy(Transform instance)
	{
		EnemyPool.Despawn(instance);
	}
	
	public void SpawnExplosion(string name,Vector3 position)
	{
		// An empty name falls back to the Explosion prefab.
		if(name!=string.Empty)
			StartCoroutine(spawnExplosion(name,position));
		else
			StartCoroutine(spawnExplosion("Explosion",position));
	}
	
	IEnumerator spawnExplosion(string name,Vector3 position)
	{
		Transform instance = FXPool.Spawn(FXPool.prefabs[name], position, Quaternion.identity);
		yield return new WaitForSeconds(ExplosionLife);
		FXPool.Despawn(instance);
	}
}
