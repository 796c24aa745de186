using UnityEngine;

/// <summary>
/// Turns children on only while the player is within MinDistanceToActivate on the x axis, so
/// distant level sections cost nothing.
/// </summary>
public class TALTADORUpdateWhenNeed : MonoBehaviour {
	public float MinDistanceToActivate=100;
	private bool m_Active=true;

	private GameObject playerObject;

	public bool StartItweenOnEnable;
	private bool tweenStarted=false;


	private void Awake(){

	}


	// Use this for initialization
	void Start () {
		// Needs a TALTADORCharacterController in the scene when this starts.
		playerObject = FindObjectOfType<TALTADORCharacterController>().gameObject;
		float distance = Mathf.Abs (transform.position.x - playerObject.transform.position.x);
		if (distance < MinDistanceToActivate) {

			//find all child and activate them
			
			foreach(Transform t in transform){
				if(t!=gameObject){
					t.gameObject.SetActive(true);
				}
			}
			
			// iTween events start only the first time the section turns on; tweenStarted keeps
			// them from restarting on later reactivations.
			if(StartItweenOnEnable && !tweenStarted){
				tweenStarted=true;
				// Inactive children are included because the events may sit on objects that were
				// just switched on.
				iTweenEvent[] evs = GetComponentsInChildren<iTweenEvent>(true);
				foreach(iTweenEvent ev in evs){
					ev.Play();
				}
			}
			
			
			m_Active=true;
		} else {
			//find all child and disable them
			foreach(Transform t in transform){
				if(t!=gameObject){
					t.gameObject.SetActive(false);
				}
			}
			m_Active=false;
		}
	}
	
	void FixedUpdate () {
		float distance = Mathf.Abs (transform.position.x - playerObject.transform.position.x);
		if (distance < MinDistanceToActivate) {
			// m_Active limits the SetActive loops to the step where the distance crosses the
			// threshold.
			if(!m_Active){
				//find all child and activate them
				foreach(Transform t in transform){
					if(t!=gameObject){
						t.gameObject.SetActive(true);
					}
				}
				
				if(StartItweenOnEnable && !tweenStarted){
					tweenStarted=true;
					iTweenEvent[] evs = GetComponentsInChildren<iTweenEvent>(true);
					foreach(iTweenEvent ev in evs){
						ev.Play();
					}
				}
				
				m_Active=true;
			}
		} else {
			if(m_Active){
				//find all child and disable them
				foreach(Transform t in transform){
					if(t!=gameObject){
						t.gameObject.SetActive(false);
					}
				}
				m_Active=false;
			}
		}
	}
}
