using UnityEngine;

public class TALTADORArmyAnimationEvent : MonoBehaviour
{
	public GameObject[] Recievers;
	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// Only an object tagged Camera triggers this. StartAnimation reaches each receiver and all its
	/// children.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Camera")
		{
			foreach(GameObject item in Recievers)
			{
				item.BroadcastMessage("StartAnimation");
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
}
