/*
 * Forwards the tongue rope's hang and leave events to inspector UnityEvents and fires the idle
 * animation trigger. TongueRope must be assigned before Start subscribes to it.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class TALTADORBird : MonoBehaviour {

	public UnityEvent OnStartHangEvents;
	public UnityEvent OnLeaveRopeEvents;
	public string IdleAnimationTriggerName = String.Empty;
	public TALTADORSliderRope TongueRope;
	
	private Animator anim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		TongueRope.OnHangOnRopeEventHandler += TongueRope_OnHangOnRopeEventHandler;
		TongueRope.OnLeaveRopeEventHandler  += TongueRope_OnLeaveRopeEventHandler;
		anim.SetTrigger(IdleAnimationTriggerName);
	}

	void TongueRope_OnLeaveRopeEventHandler ()
	{
		
		if(OnLeaveRopeEvents!=null)OnLeaveRopeEvents.Invoke();
	}

	void TongueRope_OnHangOnRopeEventHandler ()
	{
		
		if(OnStartHangEvents!=null)OnStartHangEvents.Invoke();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
