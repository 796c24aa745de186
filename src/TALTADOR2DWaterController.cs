/*
 * Trigger zone that reacts only to objects tagged Player or Spaceship: it either sets the
 * generator's firstInit, which makes it spawn one particle every 200 ms until ParticlesCount, or
 * destroys the spawned particles.
 */
using UnityEngine;

public class TALTADOR2DWaterController : MonoBehaviour
{
	public enum ControlAction{
		TALTADORWater_Create = 0,
		TALTADORWater_Destroy = 1,
	}
	public GameObject WaterGenerator;
	public TALTADOR2DWaterController.ControlAction ControlActions;
	// Use this for initialization
	void Start ()
	{
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player" || other.gameObject.tag == "Spaceship")
		{
			if(ControlActions == ControlAction.TALTADORWater_Create)
				WaterGenerator.GetComponent<TALTADOR2DWaterGen>().firstInit = true;
			else
				WaterGenerator.GetComponent<TALTADOR2DWaterGen>().DestroyWaterObjects();
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
