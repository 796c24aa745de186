using UnityEngine;
using System.Collections;

/// <summary>
/// Door that a rocket blows open.
/// </summary>
public class TALTADORDoor : MonoBehaviour {

	/// <summary>
	/// Opens the way by deactivating the door's object.
	/// </summary>
	public void OpenDoor()
	{
		gameObject.SetActive(false);
	}
}
