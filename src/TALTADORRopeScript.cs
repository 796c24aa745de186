using UnityEngine;
using System.Collections;

/// <summary>
/// Rope made of the object's children; each child is one link, from the rope's start to its end.
/// </summary>
public class TALTADORRopeScript : MonoBehaviour {

	/// <summary>
	/// The links in child order, read afresh on each call.
	/// </summary>
	public GameObject[] Joints
	{
		get
		{
			GameObject[] joints = new GameObject[transform.childCount];
			for(int i = 0; i < joints.Length; i++)
			{
				joints[i] = transform.GetChild(i).gameObject;
			}
			return joints;
		}
	}
}
