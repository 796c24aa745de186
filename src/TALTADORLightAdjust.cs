using UnityEngine;

/// <summary>
/// When the player enters the trigger, the directional light eases toward newIntensity every
/// physics step.
/// </summary>
public class TALTADORLightAdjust : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}

	public float newIntensity;
public	Light DirectionalLight;
	private bool startChange;
	public float Speed=.001f;
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="Player")
		{
			startChange=true;
			}
		}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(startChange)
		{
		    // Lerping from the current value by a fixed fraction gives an ease-out that never
		    // quite reaches newIntensity.
		    DirectionalLight.intensity = Mathf.Lerp(DirectionalLight.intensity,newIntensity,Speed);
			}
	}
}
