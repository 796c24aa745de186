/*
 * Listens to a TALTADORSliderRope tongue. Hanging on it fires OnStartHangEvents. Leaving it waits
 * StartFollowDelay seconds, then fires OnLeaveRopeEvents and makes Target chase the player,
 * closing FollowSpeed of the remaining gap each physics step.
 */
using UnityEngine;
using System.Collections;

public class TALTADORMonsterPlant : MonoBehaviour {

	public TALTADORSliderRope TongueRope;
	public GameObject Target;

	public UnityEngine.Events.UnityEvent OnStartHangEvents;
	public UnityEngine.Events.UnityEvent OnLeaveRopeEvents;

	GameObject playerObject;

	bool m_StartFollowing = false;
	public float StartFollowDelay = 1;
	public float FollowSpeed = 0.05f;

	// Use this for initialization
	void Start () {

		// TongueRope must be assigned; each hang on that rope and each leave from it reaches the
		// handlers below.
		TongueRope.OnHangOnRopeEventHandler += TongueRope_OnHangOnRopeEventHandler;
		TongueRope.OnLeaveRopeEventHandler += TongueRope_OnLeaveRopeEventHandler;

		TALTADORCharacterController ctrl = FindObjectOfType<TALTADORCharacterController>();
		if(ctrl!=null)
			playerObject = ctrl.gameObject;

	}

	void TongueRope_OnLeaveRopeEventHandler ()
	{
		 StartCoroutine("startFollowingDelayed");

	}

	void TongueRope_OnHangOnRopeEventHandler ()
	{
		if(OnStartHangEvents!=null)
		{
			OnStartHangEvents.Invoke();
		}
	}
	
	IEnumerator startFollowingDelayed()
	{
		yield return new WaitForSeconds(StartFollowDelay);
		
		if(OnLeaveRopeEvents!=null)
		{
			OnLeaveRopeEvents.Invoke();
		}

		m_StartFollowing = true;
	}

	void FixedUpdate()
	{
		if(m_StartFollowing && playerObject!=null)
		{
			// With FollowSpeed 0.05, a 20-unit gap shrinks by 1 unit in one step, leaving 19.
			Target.transform.position = Vector3.Lerp(Target.transform.position, playerObject.transform.position, FollowSpeed);
		}
	}

}
