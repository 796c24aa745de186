/*
 * Each time an object tagged "BubbleShip" enters the trigger, sets the Animator trigger named
 * TriggerName on SeaMonster.
 */
using UnityEngine;

public class TALTADORSeaBossTrigger : MonoBehaviour {


 public GameObject SeaMonster;
	public string TriggerName;
	void Start () {
	
	}

	void OnTriggerEnter (Collider other)
		{
				if (other.gameObject.tag == "BubbleShip") {
				SeaMonster.GetComponent<Animator> ().SetTrigger (TriggerName);
				}
		}
	// Update is called once per frame
	void Update () {
	
	}
}
