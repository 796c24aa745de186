using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System;

/// <summary>
/// Lets the player hang on a chain of rope joints and moves a hidden slider body from joint to
/// joint. AUTO slides on by itself, MANUAL moves by MoveJoint, ROPE parents the player to the
/// slider.
/// </summary>
public class TALTADORSliderRope : MonoBehaviour {

	public enum SliderTypes
	{
		AUTO_SLIDER = 0,
		MANUAL_SLIDER = 1,
		ROPE_SLIDER = 2,
		NONE = 3
	}
	
	private TALTADORRopeScript rope;
	private QuickRope2 quickRope;
	
	private bool startSliding = false;
	private int JointIndex = 0;
	
	private TALTADORCharacterController ctrl;
	public GameObject HiddenSlider;

	public SliderTypes SliderType;

	
	private float MoveFraction = 0f;
	
	public Vector3 Force = new Vector3(0,-10000,0);
	Stopwatch timer = new Stopwatch();
	
	public int TimePerJoint = 100;
	
	public Vector3 Offset = new Vector3(0.22f,-3.39f,0f);

	private bool m_CanHang = true;

	public event Action OnHangOnRopeEventHandler;
	public event Action OnLeaveRopeEventHandler;

	/// <summary>
	/// Only the TALTADORRopeScript source yields joints. With only a QuickRope2 this is null, and
	/// getSliderFromJoint passes such a slider by.
	/// </summary>
	GameObject[] Joints
	{
		get{
			if(rope!=null)
				return rope.Joints;
			else if(quickRope!=null)
					return null;
				else
					return null;
		}
	}
	
	void Awake()
	{
		
		//new slider rope
		if (SliderType != SliderTypes.ROPE_SLIDER) 
		{
			// Scales the force by the solver iteration count. With 10 iterations the default
			// -10000 becomes -10000 / 3, about -3333.
			Force = Force / (30f / Physics.solverIterationCount);
		}
	}

	/// <summary>
	/// Static list of every slider that has run Start. Entries are never removed, so a destroyed
	/// slider stays in the list.
	/// </summary>
	public static List<TALTADORSliderRope> Sliders = new List<TALTADORSliderRope>();

	/// <summary>
	/// Linear search over all sliders and their joints. Returns null when no slider owns the joint.
	/// </summary>
	public static TALTADORSliderRope getSliderFromJoint(GameObject joint)
	{
		foreach(TALTADORSliderRope slider in Sliders)
		{
			// A destroyed slider, or one on a QuickRope2, has no joints to own.
			if(slider == null || slider.Joints == null)
				continue;
			foreach(var jnt in slider.Joints)
			{
				if(jnt==joint)
					return slider;
			}
		}

		return null;
	}
	
	void Start () {
		if(rope==null) rope = GetComponent<TALTADORRopeScript>();
		if(quickRope==null) quickRope = GetComponent<QuickRope2>();
		
		ctrl = FindObjectOfType<TALTADORCharacterController>();

		Sliders.Add(this);
	}
	
	/// <summary>
	/// Returns -1 if the joint is not part of this rope.
	/// </summary>
	private int getJointIndex(GameObject joint)
	{
		int index = -1;
		
		for (int i=0; i< Joints.Length; i++) {
			if(joint == Joints[i])
			{
				index = i;
				break;
			}
		}
		
		return index;
	}
	
	/// <summary>
	/// Ignored while sliding, and for one second after EndSliding, because m_CanHang is reset by
	/// waitToAllowAgain.
	/// </summary>
	public void setJoint(GameObject joint)
	{
		if(startSliding || !m_CanHang)
			return;

		m_CanHang = false;
		startSliding = true;
		
		
		// A joint from another rope gives -1, and the next line then indexes out of range.
		JointIndex = getJointIndex(joint);
		
		MoveFraction = 0;

		HiddenSlider.transform.position = Joints[JointIndex].transform.position;


		if(SliderType != SliderTypes.ROPE_SLIDER)
		{
			// The hinge pins the player's hand to the hidden slider's origin and turns on the z
			// axis, so the player swings in the play plane.
			ctrl.gameObject.AddComponent<HingeJoint>();
			ctrl.gameObject.GetComponent<HingeJoint>().axis = new Vector3(0,0,1);
			ctrl.gameObject.GetComponent<HingeJoint>().anchor = ctrl.HandObject.transform.localPosition;
			ctrl.gameObject.GetComponent<HingeJoint>().connectedBody = HiddenSlider.GetComponent<Rigidbody>();
			ctrl.gameObject.GetComponent<HingeJoint>().autoConfigureConnectedAnchor = false;
			ctrl.gameObject.GetComponent<HingeJoint>().connectedAnchor = new Vector3();
		}
		else
		{
			// In ROPE mode the player is kinematic and rides as a child of the slider at Offset
			// instead of hanging by a joint.
			ctrl.GetComponent<Rigidbody>().isKinematic = true;

			ctrl.gameObject.transform.parent = HiddenSlider.transform;
			ctrl.gameObject.transform.localPosition = Offset;
		}

		ctrl.setOnSliderRope(true);
		
		
		timer.Reset();
		timer.Start();

		if(OnHangOnRopeEventHandler!=null)
		{
			OnHangOnRopeEventHandler();
		}
	}

	IEnumerator waitToAllowAgain()
	{
		yield return new WaitForSeconds(1f);
		m_CanHang = true;
	}
	
	/// <summary>
	/// Must undo setJoint in the same mode. The hinge or the parent is removed according to
	/// SliderType.
	/// </summary>
	public void EndSliding()
	{
		StartCoroutine(waitToAllowAgain());

		startSliding = false;
		
		timer.Stop();
		if(SliderType != SliderTypes.ROPE_SLIDER)
		{
			// Immediate destroy so that no later GetComponent in this frame still finds the old
			// hinge.
			DestroyImmediate(ctrl.gameObject.GetComponent<HingeJoint>());
		}
		else
		{
			ctrl.GetComponent<Rigidbody>().isKinematic = false;
			ctrl.gameObject.transform.parent = null;
		}
		
		ctrl.setOnSliderRope(false);

		if(OnLeaveRopeEventHandler!=null)
		{
			OnLeaveRopeEventHandler();
		}
	}
	
	/// <summary>
	/// Pushes the joint nearest the hidden slider, so the rope sags where the player hangs. Returns
	/// null when there are no joints.
	/// </summary>
	public GameObject AddForceToCurrentJoint()
	{
		float closestDistance = Single.MaxValue;
		
		GameObject closest = null;
		foreach (var joint in Joints) {
			var distance = Vector3.Distance(HiddenSlider.transform.position, joint.transform.position);
			if(distance < closestDistance)
			{
				closestDistance = distance;
				closest = joint;
			}
		}
		
		if(closest!=null)
			closest.GetComponent<Rigidbody>().AddForce(Force);
		
		return closest;
	}

	/// <summary>
	/// Clamps JointIndex to the last joint before pushing. A negative index pushes nothing.
	/// </summary>
	public void AddForceToCurrentJoint(float direction)
	{
		if(JointIndex>Joints.Length-1)
			JointIndex = Joints.Length-1;
		
		if(JointIndex>=0 && JointIndex<Joints.Length)
			Joints[JointIndex].GetComponent<Rigidbody>().AddForce(direction * Force);
	}
	
	/// <summary>
	/// Reversing direction drops the carried fraction. val / 4 adds up until it rounds: val 1 gives
	/// 0.25, 0.5, then 0.75, which rounds to 1, advances one joint and starts the sum again.
	/// </summary>
	public void MoveJoint(float val)
	{
		if(val<0 && MoveFraction>0) MoveFraction=0;
		else if(val>0 && MoveFraction<0) MoveFraction=0;
		
		float MaxIntegral = 4f;
		MoveFraction += val / MaxIntegral;
		JointIndex += Mathf.RoundToInt(MoveFraction);
		
		if(Mathf.RoundToInt(MoveFraction) != 0)
			MoveFraction = 0;
	}
	
	void FixedUpdate () {
		
		if(startSliding)
		{
			float hangDrop = 0;
			
			// The && groups bind tighter than ||, so a valid index is enough. An index past the
			// end also continues while a non-ROPE slider is still farther than |Offset.y| from the
			// last joint.
			if(JointIndex>=0 &&
			   JointIndex<Joints.Length ||
			   Vector3.Distance(HiddenSlider.transform.position,Joints[Joints.Length-1].transform.position)>Mathf.Abs(Offset.y) && SliderType!=SliderTypes.ROPE_SLIDER) //manual slider
			{
				if(SliderType != SliderTypes.ROPE_SLIDER)
				{
					var joint = AddForceToCurrentJoint();
					hangDrop = joint.transform.position.y - HiddenSlider.transform.position.y;
					int index = Joints.Length-1;
					// The index is clamped to the rope's joints, so an AUTO slider past the end keeps
					// easing toward the end of the rope. hangDrop keeps the slider at the hanging
					// joint's height.
					HiddenSlider.transform.position =  Vector3.Lerp(HiddenSlider.transform.position, Joints[Mathf.Clamp(JointIndex,0,index)].gameObject.transform.position + new Vector3(0,hangDrop,0),0.2f);
					HiddenSlider.transform.position += Offset;
				}
				else if(SliderType == SliderTypes.ROPE_SLIDER)
				{
					HiddenSlider.transform.position =  Vector3.Lerp(HiddenSlider.transform.position,  Joints[JointIndex].gameObject.transform.position, 1);

					// Mirrors the x offset with the player's facing.
					ctrl.transform.localPosition = new Vector3(Offset.x * (int)ctrl.PlayerDirection, Offset.y, Offset.z);
				}
			}
			
			
			// Advances one joint every TimePerJoint ms (100 means ten joints a second), measured
			// in real time rather than in physics steps.
			if(timer.ElapsedMilliseconds > TimePerJoint)
			{
				timer.Reset();
				timer.Start();
				
				if(SliderType != SliderTypes.ROPE_SLIDER)
				{
					// Leaves the rope when past the end and near the last joint, or when moved
					// before the first joint.
					if(JointIndex >= Joints.Length // old pendulum condition
					   && Vector3.Distance(HiddenSlider.transform.position,Joints[Joints.Length-1].transform.position)<Mathf.Abs(Offset.y)+Mathf.Abs(hangDrop) 
					   || JointIndex<0)
						EndSliding();
				}
				
				if(SliderType==SliderTypes.AUTO_SLIDER)
				{
					JointIndex++;
				}
				else if(SliderType == SliderTypes.ROPE_SLIDER && JointIndex < Joints.Length-1)
				{
					JointIndex++;
				}
			}
			
			
		}
	}
}
