/*
 * While activated, adds frame time until spawnTime is reached. It then spawns the prefab at a
 * random offset of up to ±randomizepos on each axis.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/FX/Random Spawner")]
public class Random_PointSpawner : MonoBehaviour
{
	public bool _activated = true;

	public GameObject spawnObjectPref;

	public float spawnTime = 5f;

	public float randomizepos = 25f;

	private float spawnTimeCur;

	private void Update()
	{
		if (_activated)
		{
			spawnTimeCur += Time.deltaTime;
			if (spawnTimeCur >= spawnTime)
			{
				Vector3 position = transform.position;
				position.x += Random.Range(-randomizepos, randomizepos);
				position.y += Random.Range(-randomizepos, randomizepos);
				position.z += Random.Range(-randomizepos, randomizepos);
				Instantiate(spawnObjectPref, position, transform.rotation);
				// Resetting to zero drops any overshoot, so at 60 fps a 5-second interval spawns
				// about every 300 frames.
				spawnTimeCur = 0f;
			}
		}
	}
}
