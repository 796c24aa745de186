/*
 * Spawner that, while allowed and (with UseDistanceToStart) while the player is within
 * MinDistanceToStart on x, instantiates a random template every RateMS milliseconds under
 * RootObject, up to MaxNumber live items. Items maps each spawned object to whether it has been
 * seen on screen; once seen and then fully invisible, FixedUpdate destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

public class TALTADORSpawn : MonoBehaviour {
	public GameObject [] TemplateObject;
	public Transform RootObject;
	public float RateMS=2000;
	public bool DestroyItemsOutsideScreen=true;

	public bool UseDistanceToStart=true;
	public float MinDistanceToStart = 100f;

	public bool UseRandomLocation = false;
	public bool UnPackOnCreation = false;
	public string RandomeTNTBoxName;
	public int MaxNumber =2;
	public Vector3 RelativeRandomeLocation = new Vector3();
	private Stopwatch timer = new Stopwatch ();
	Dictionary<GameObject,bool> Items = new Dictionary<GameObject, bool>();
	bool allowSpawning = true;
	private GameObject playerObject{
		get{return TALTADORGameData.MainPlayer;}
	} 
	bool isFirstTime=true;
	
	private bool startSpawning = false;
	// Use this for initialization
	void Start () {
	}

	public void StartSpawning(){
		allowSpawning = true;
	}

	public void StopSpawning(){
		allowSpawning = false;
	}

	
	void FixedUpdate () {
		if (allowSpawning) {
			if (UseDistanceToStart) {
				float distance = Mathf.Abs (transform.position.x - playerObject.transform.position.x);
				// Entering range restarts the timer and leaving stops it; at exactly
				// MinDistanceToStart neither branch runs and the state holds.
				if (distance < MinDistanceToStart && !startSpawning) {
					startSpawning = true;
					timer.Reset();
					timer.Start();
				} else if (startSpawning && distance > MinDistanceToStart) {
					startSpawning = false;
					timer.Reset();
					timer.Stop();
				} 
			} else {
				startSpawning = true;
			}
		
			if (startSpawning) {

				// isFirstTime makes only the very first spawn immediate; after leaving and
				// re-entering range the next one waits RateMS, e.g. 2000 ms.
				if (timer.ElapsedMilliseconds > RateMS || isFirstTime) {
					isFirstTime = false;
					timer.Reset ();
					timer.Start ();	

					spawn ();
				}
			}
		}
		if (DestroyItemsOutsideScreen){
						List<GameObject> toDestroy = new List<GameObject> ();
						// Keys are copied so Items can be changed inside the loop; destroyed
						// objects compare equal to null and are dropped.
						List<GameObject> keys = new List<GameObject> (Items.Keys);
						foreach (GameObject obj in keys) {
								if (obj == null) {
										Items.Remove (obj);
								} else {
										Renderer[] rends = obj.GetComponentsInChildren<Renderer> ();
										bool out_of_scene = true;
					if (obj.renderer != null && obj.renderer.isVisible){
						Items [obj] = true;
					}
					else{
								foreach (Renderer tmp in rends){
									if (tmp.isVisible)
										out_of_scene = false;
								}
					


								// An item is destroyed only if it has been visible once, so items
								// spawned off screen survive until they first appear.
								if (Items [obj] && out_of_scene) {
										toDestroy.Add (obj);
								}
								if (!out_of_scene)
										Items [obj] = true;
					}
								}
						}
						for (int i =0; i< toDestroy.Count ;i++) {
								GameObject obj = toDestroy [i];
								Items.Remove (obj);
								
								GameObject.Destroy (obj);
						}
				}
	}

	public void DestroyAll(){
		// Only the spawner's own object is destroyed; spawned items sit under RootObject.
		GameObject.Destroy (this.gameObject);
	}
	
	void spawn () {
		// The cap counts the spawned items still alive.
		if (Items.Count < MaxNumber) {
						GameObject item = (GameObject) GameObject.Instantiate (TemplateObject [Random.Range (0, TemplateObject.Length)], this.transform.position, TemplateObject [0].transform.rotation);
						item.transform.parent = RootObject;
						if (UnPackOnCreation) {
								// GetChild(0) is read each pass because reparenting shrinks
								// childCount; only the child named RandomeTNTBoxName is offset,
								// and the emptied item stays tracked in Items.
								while (item.transform.childCount > 0) {
										Transform child = item.transform.GetChild (0);
										child.transform.parent = RootObject;
										if (child.gameObject.name == RandomeTNTBoxName) {
												// Offsets are uniform within plus or minus
												// RelativeRandomeLocation on each axis.
												if (UseRandomLocation)
														child.transform.localPosition += new Vector3 (Random.Range (-RelativeRandomeLocation.x, RelativeRandomeLocation.x), Random.Range (-RelativeRandomeLocation.y, RelativeRandomeLocation.y), Random.Range (-RelativeRandomeLocation.z, RelativeRandomeLocation.z));
										}
								}
						} else {
								if (UseRandomLocation)
										item.transform.localPosition += new Vector3 (Random.Range (-RelativeRandomeLocation.x, RelativeRandomeLocation.x), Random.Range (-RelativeRandomeLocation.y, RelativeRandomeLocation.y), Random.Range (-RelativeRandomeLocation.z, RelativeRandomeLocation.z));
						}
						item.SetActive (true);

						
						Items [item] = false;
				}
	}
}
