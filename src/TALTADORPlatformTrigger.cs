using UnityEngine;

/// <summary>
/// Plays the receiver's iTweenEvent once, on the first player entry only.
/// </summary>
public class TALTADORPlatformTrigger : MonoBehaviour {

	public GameObject EventReciever;
	private iTweenEvent iEvent;
	private bool eventPlayed;
	// Use this for initialization
	void Start () {
		iEvent=EventReciever.GetComponent<iTweenEvent>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(eventPlayed)
		{
			return;
		}
		if(other.tag=="Player")
		{
			iEvent.Play();
			eventPlayed=true;
			}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
