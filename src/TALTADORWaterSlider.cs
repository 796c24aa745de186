/*
 * Pushes a touching Player sideways: the explosion centre sits Radius/2 behind it along
 * WaterSliderDirection, so RIGHT (1) pushes toward +x and LEFT (-1) toward -x.
 */
using UnityEngine;

public class TALTADORWaterSlider : MonoBehaviour {

	public enum WaterSliderDirections
	{
		WATER_SLIDER_RIGHT = 1,
		WATER_SLIDER_LEFT = -1
	}

	public float Force = 1;

	public float Radius = 10;

	public WaterSliderDirections WaterSliderDirection = WaterSliderDirections.WATER_SLIDER_RIGHT;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnCollisionStay (Collision other) {
		if(other.gameObject.tag=="Player")
		{
			other.rigidbody.AddExplosionForce(Force, other.transform.position - new Vector3(((int)WaterSliderDirection)*Radius/2f,0,0), Radius);
		}
	}

	void Update()
	{

	}
}
