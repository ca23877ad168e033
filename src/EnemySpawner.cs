/*
 * Holds the spawn countdown and places copies of an enemy prefab.
 */
using UnityEngine;

public class EnemySpawner  {
	
	public float spawnTime = 1;
	
	public void spawnEnemy(GameObject enemy, Vector3 position) 
	{

		GameObject spawnedEnemy = Object.Instantiate(enemy);
		spawnedEnemy.transform.localPosition = position;
		
	}
}
