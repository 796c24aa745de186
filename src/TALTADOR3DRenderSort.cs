using UnityEngine;

public class TALTADOR3DRenderSort : MonoBehaviour
{
	public string sortingLayerName;	// Used to store the layer name, will be found in the editor
	public int sortingOrder;
	// Use this for initialization
	void Start ()
	{
		// Applied once at Start, so later changes to these fields have no effect.
		renderer.sortingLayerName = sortingLayerName;
		renderer.sortingOrder = sortingOrder;
	}
}
