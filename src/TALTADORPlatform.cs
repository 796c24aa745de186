/*
 * Finds the first non-trigger collider on the object and enables it only while an object tagged
 * Player is inside the object's trigger collider. It disables that collider again on exit, so the
 * object needs both kinds of collider.
 */
using UnityEngine;

public class TALTADORPlatform : MonoBehaviour {
	private Collider solidCollider;
	// Use this for initialization
	void Start () {
		Collider[] cols=GetComponents<Collider>();

		foreach (Collider col in cols)
		{
			if(!col.isTrigger)
			{
			solidCollider=col;
			return;
				}

		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="Player")
		{
			solidCollider.enabled=true;
			}
		}
		void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag=="Player")
		{
			solidCollider.enabled=false;
			}
		}	// Update is called once per frame
	void Update () {
	
	}
}
