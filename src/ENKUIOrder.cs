using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;

/// <summary>
/// Runs in the editor as well, so the sibling index is enforced while editing.
/// </summary>
[ExecuteInEditMode]
public class ENKUIOrder : MonoBehaviour {
	public int Order;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied each frame, so anything that reorders the siblings is undone on the next
		// frame.
		transform.SetSiblingIndex(Order);
	}
}
