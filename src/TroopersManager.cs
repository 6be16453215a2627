/*
 * During play spawns a trooper every 1.5 s at x -10 or 10, picked at random, and lists living
 * troopers oldest first. Each OnGamePlay event destroys the leftovers and makes the next spawn due
 * at once; subscription follows the component's enabled state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TroopersManager : MonoBehaviour
{
	public const float SPAWN_INTERVAL = 1.5f;
	public const float SPAWN_DISTANCE = 10f;

	public static TroopersManager instance;
	public List<TrooperScript> troopers = new List<TrooperScript>();

	float nextSpawn;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		GameManager.OnGamePlay += GameManager_OnGamePlay;
	}

	void OnDisable()
	{
		GameManager.OnGamePlay -= GameManager_OnGamePlay;
	}

	void GameManager_OnGamePlay()
	{
		foreach (var trooper in troopers)
			Destroy(trooper.gameObject);
		troopers.Clear();
		nextSpawn = Time.time;
	}

	void Update()
	{
		if (GameManager.instance.GameState != GameState.GamePlay || Time.time < nextSpawn)
			return;
		nextSpawn = Time.time + SPAWN_INTERVAL;
		var trooper = new GameObject("Trooper").AddComponent<TrooperScript>();
		trooper.side = Random.Range(0, 2) == 0 ? TrooperSide.Left : TrooperSide.Right;
		trooper.transform.position = new Vector3((int)trooper.side * SPAWN_DISTANCE, 0, 0);
		troopers.Add(trooper);
	}

	public TrooperScript First()
	{
		// Null when none are alive, else the oldest.
		return troopers.FirstOrDefault();
	}
}
