/*
 * Bobs the object up and down around its starting height, setting y to OriginalY plus sin(time ×
 * WaveSpeed) × WaveHeight on each physics step.
 */
using UnityEngine;

public class WaveSimulator : MonoBehaviour {

	public  float WaveSpeed ;
	public  float WaveHeight ;
	public  float OriginalY ;

	void Start () {
		OriginalY = this.transform.position.y;
	}
	
	void FixedUpdate () {
		this.transform.position = new Vector3(this.transform.position.x,OriginalY + Mathf.Sin(Time.time * WaveSpeed) * WaveHeight ,this.transform.position.z);
	}


}
