/*
 * Holds the designer-set worlds with their level lists, the per-car texture sets and the weapon
 * sprites. It also builds randomized Crucible timelines from a level's enemy list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelData : MonoBehaviour 
{
	public List<World>WorldList=new List<World>();
	
	[System.Serializable]
	public class World
	{
		public List<GameManager.LevelOptions>levelList=new List<GameManager.LevelOptions>();
	}
	
	public int currentWorldInt;
	public int currentLevelInt;
	
	[System.Serializable]
	public class CarTypeMaterials
	{
		public  List<Texture> variableStates=new List<Texture>();
	}
	
	public List<CarTypeMaterials>CarMaterials=new List<CarTypeMaterials>();
	
	
	public List<Sprite>WeaponSprites=new List<Sprite>();
	
	/// <summary>
	/// Gives each enemy a time slot of its difficulty times 150 over the total difficulty, so all
	/// slots add up to 150. Enemies are drawn in random order, each as one spawn with no delay. The
	/// first starts at 0. Each later one starts at a random time within half its slot of the
	/// previous slot's end plus a running offset. If that offset exceeds the new slot, it starts at
	/// the sum of all earlier slots instead.
	/// </summary>
	public GameManager.LevelOptions RandomizeLevel(GameManager.LevelOptions levelToRandomize)
	{
		var timeToSpendOnSpawns=150f;
		
		//sum together the enemy difficulties
		var totalEnemyDifficulty=0f;
		
		for(var i=0;i<levelToRandomize.EnemyTimeLine.Count;i++)
			totalEnemyDifficulty+=EnemyManager.GetDifficulty(levelToRandomize.EnemyTimeLine[i].enemyType);
		
		// For example, difficulties 1 and 2 give a scale of 50, so slots of 50 and 100. An empty
		// timeline yields an empty one.
		totalEnemyDifficulty=timeToSpendOnSpawns/totalEnemyDifficulty;
		
		List<EnemyManager.EnemiesEnum>spawnList=new List<EnemyManager.EnemiesEnum>();
		
		for(var i=0;i<levelToRandomize.EnemyTimeLine.Count;i++)
			spawnList.Add(levelToRandomize.EnemyTimeLine[i].enemyType);
		
		GameManager.LevelOptions newLevelOptions=new GameManager.LevelOptions();
		newLevelOptions.EnemyTimeLine=new List<EnemyManager.EnemySpawn>();
		
		float currentMax=0;
		
		float diffMax=0;
		
		
		var diff=0f;
		while(spawnList.Count>0)
		{
			var rand=Random.Range(0,spawnList.Count);
			
			EnemyManager.EnemySpawn newSpawn=new EnemyManager.EnemySpawn{enemyType=spawnList[rand],amount=1,delay=0f};
		
			float newTime=0;
			
			
			float enemyTime=0.01f;
				
			if(newSpawn!=null)
				enemyTime=EnemyManager.GetDifficulty(newSpawn.enemyType)*totalEnemyDifficulty;
			if(newLevelOptions.EnemyTimeLine.Count>0)
			{
				if(Mathf.Abs(diff)>EnemyManager.GetDifficulty(newSpawn.enemyType)*totalEnemyDifficulty)
				{
					newTime=diffMax;
				}else
					newTime=Random.Range((currentMax+diff)-enemyTime/2,(currentMax+diff)+enemyTime/2);
				diff=currentMax-newTime;
			}
			
			
			newSpawn.time=newTime;
			currentMax=newTime+(EnemyManager.GetDifficulty(spawnList[rand])*totalEnemyDifficulty);
			
			diffMax+=EnemyManager.GetDifficulty(spawnList[rand])*totalEnemyDifficulty;
			
			newLevelOptions.EnemyTimeLine.Add(newSpawn);
			
			spawnList.RemoveAt(rand);
		}
		
		newLevelOptions.EnemyTimeLineSize=newLevelOptions.EnemyTimeLine.Count;
		return newLevelOptions;
	}
}
