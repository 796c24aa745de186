/*
 * Rotates the object each FixedUpdate in one of three modes. By default it orbits Pivot about
 * world Y by Angle degrees. SelfRotate takes precedence and spins it by SelfAngles; otherwise
 * DoPivotRotation orbits Pivot about the axis and angle taken from PivotRotation. Rotation is
 * skipped while the renderer is off-screen unless AlwaysRotate is set. It runs every step when
 * AutoStart is set, and otherwise only between Play and Stop. UseDelayStart clears AutoStart and
 * calls Play after DelayStart seconds.
 */
using UnityEngine;
using System.Collections;

public class TALTADOROrbitor : MonoBehaviour
{

	public float Angle=1;
	public GameObject Pivot;
	public Vector3 SelfAngles=new Vector3();
	public bool  SelfRotate;

	public bool AutoStart=true;
	public bool  DoPivotRotation;
	public Vector3 PivotRotation=new Vector3();


	private Renderer mRen;
	
	private Vector3 orbitAxis=new Vector3();
	
	public bool AlwaysRotate;
	private float orbitAngle;
	private  bool StartRotation;


	public bool UseDelayStart;
	public void Play()
	{
		StartRotation=true;
		}
	public void Stop()
	{
		StartRotation=false;
		}

	public float DelayStart=2;
	void Start ()
	{
		if(GetComponent<Renderer>()!=null)
		{
			mRen= this.GetComponent<Renderer>();

			}
		else
			mRen=GetComponentInChildren<Renderer>();

		// PivotRotation is split into a unit axis and a per-step angle: (0,3,4) gives axis
		// (0,0.6,0.8) and 5 degrees per step.
		orbitAxis = PivotRotation.normalized;
		orbitAngle = PivotRotation.magnitude;

		if(UseDelayStart)
		{
			AutoStart=false;
			StartCoroutine("delayStartCor");
		}

	}

	void OnEnable()
	{
		if(UseDelayStart)
		{
			if(!StartRotation)
			{
				AutoStart=false;
			    StartCoroutine("delayStartCor");
			}
		}
	}
	IEnumerator delayStartCor()
	{

		yield return new WaitForSeconds(DelayStart);

		Play();
		}
	void FixedUpdate ()
	{	
		// When neither the object nor its children have a Renderer, mRen is null and the
		// visibility check is skipped.
		if (mRen != null) if (!mRen.isVisible && !AlwaysRotate)
		return;
		
	if(AutoStart)
	{
		DoRotation();
	}
	else
	{
		if(StartRotation)
	  {
			DoRotation();
		}
		}
		}

	private void DoRotation()
	{
		if (SelfRotate == false && DoPivotRotation == false)
		{
			transform.RotateAround (Pivot.transform.position, new Vector3 (0, 1, 0), Angle);
		} else if (SelfRotate) {
			transform.Rotate (SelfAngles);
		} else if (DoPivotRotation) {

			transform.RotateAround(Pivot.transform.position, orbitAxis, orbitAngle); 
		}
		
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
}
