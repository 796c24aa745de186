/*
 * Spawns bats and zombies in timed batches: Start spawns the first, and each batch schedules the
 * next after SpawnTimePeriod seconds until NumberOfEnemies is used up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TALTADORSpawnEnemies : MonoBehaviour {
	public GameObject ZombieTemplate;
	public GameObject BatTemplate;
	public int NumberOfEnemies = 20;
	public int MaxNumberAtOnce = 5;
	public float SpawnTimePeriod = 20.0f;
	// Use this for initialization
	void Start () {
		spawn ();
	}

	IEnumerator spawnEnemies(){
		yield return new WaitForSeconds (SpawnTimePeriod);
		spawn ();
	}

	private void spawn(){
		// A remainder smaller than MaxNumberAtOnce is the last batch, e.g. 22 with batch 5 ends
		// with 2.
		if (NumberOfEnemies>0) {
			int batch = Mathf.Min(MaxNumberAtOnce, NumberOfEnemies);
			// Each pass creates one bat and one zombie, so NumberOfEnemies 20 yields 20 of each.
			for (int i=0;i<batch;i++){
				GameObject bat = (GameObject) GameObject.Instantiate (BatTemplate);
				// Integer Random.Range excludes its upper bound, so x shifts by -6 to 5 whole
				// units from the template and bats also by -2 to 1 on y.
				bat.transform.position = new Vector3((BatTemplate.transform.position.x+Random.Range(-6,6)),(BatTemplate.transform.position.y+Random.Range(-2,2)),(BatTemplate.transform.position.z));
				bat.SetActive (true);
				GameObject zombie = (GameObject) GameObject.Instantiate (ZombieTemplate);
				zombie.transform.position = new Vector3((ZombieTemplate.transform.position.x+Random.Range(-6,6)),(ZombieTemplate.transform.position.y),(ZombieTemplate.transform.position.z));
				zombie.SetActive (true);
			}
			NumberOfEnemies-=batch;
			this.StartCoroutine ("spawnEnemies");
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
