/*
 * Drives a ripple shader through the shared material. Start writes the collider's scaled size, a
 * Player trigger sets the impact point and a speed-based wave height, and Update decays that
 * height.
 */
using UnityEngine; 
[RequireComponent(typeof(BoxCollider)) , ExecuteInEditMode]
public class TALTADORRipple : MonoBehaviour {

	Material mat;
	public float MagnitudeScale = 1;
	public float DisperseFactor = 0.98f;
	
	float currentMag = 0;
	
	void Start () {
		mat = renderer.sharedMaterial;  
		mat.SetVector("_Size" , new Vector4(GetComponent<BoxCollider>().size.x * transform.localScale.x , GetComponent<BoxCollider>().size.y * transform.localScale.y , GetComponent<BoxCollider>().size.z * transform.localScale.z , 1));
		 
		
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Player"){
			mat.SetVector("_ImpactPos" , other.transform.position);
			if(other.rigidbody != null){
				currentMag = other.rigidbody.velocity.magnitude * MagnitudeScale;
				mat.SetFloat("_WaveHeight" , currentMag); 
			}
		}
	}
	
	void Update () {
		// The decay is applied per frame, so with 0.98 the height halves after about 34 frames.
		currentMag *= DisperseFactor;
		mat.SetFloat("_WaveHeight" , currentMag); 
	} 
}
