/*
 * Rocket that an attacking weapon arms and OnComplete launches. Once launched it waits for Target
 * to pass z = 150, then climbs toward a point 60 units above its start, then homes in on Target
 * and explodes within MinDistanceToExplode. The stages run in FixedUpdate off the m_Start,
 * m_TakenOff, m_Trace and m_Exploded flags, each set once and never cleared.
 */
using UnityEngine;
using System.Collections;

public class TALTADORChineseRocket : MonoBehaviour {


	public GameObject Target;
	public GameObject TriggerEffect;
	public GameObject ExplodeEffect;
	public GameObject EmessionEffect;

	private Vector3 VerticalTarget = new Vector3();

	bool m_Start = false;
	bool m_TakenOff = false;
	bool m_Exploded = false;
	bool m_Trace = false;

	public float Speed = 0.1f;
	public float MinDistanceToExplode = 15;
	public float InitialVerticalSpeed = 1;
	public float InitialVerticalTime = 1;

	float m_CurrentSpeed;
	float m_CurrentVerticalSpeed;

	public UnityEngine.Events.UnityEvent m_OnExplodeEvent;

	public AudioSource m_WhistleSoundFX;
	public void OnComplete()
	{
		m_Start = true;

		if(TriggerEffect!=null)
			TriggerEffect.SetActive(false);
	}

	/// <summary>
	/// Before launch an attacking weapon only shows TriggerEffect; after OnComplete, hits are
	/// ignored.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(m_Start)
			return;

		if(other.tag=="Weapon")
		{
			var weapon = other.GetComponent<TALTADORPlayerWeapon>();
			if(weapon.Attacking)
			{
				if(TriggerEffect!=null)
					TriggerEffect.SetActive(true);
			}
		}
	}

	// Use this for initialization
	void Start () {
		VerticalTarget = transform.position + new Vector3(0,60,0);
	}


	/// <summary>
	/// m_Exploded stops the homing even without ExplodeEffect, but then Target stays active and no
	/// event fires.
	/// </summary>
	void Explode()
	{
		m_Exploded = true;

		if(ExplodeEffect!=null)
		{
			ExplodeEffect.SetActive(true);

			Target.SetActive(false);
			if(EmessionEffect!=null)
				EmessionEffect.SetActive(false);
			
			if(m_OnExplodeEvent!=null)
				m_OnExplodeEvent.Invoke();
		}
	}

	/// <summary>
	/// Runs one step and then waits, so FixedUpdate starts a new copy every step until the first
	/// one sets m_Trace after InitialVerticalTime; each copy moves the rocket once. With
	/// InitialVerticalSpeed 1, the first copy sets the speed to 0.01 and moves the rocket 1% of the
	/// way to VerticalTarget.
	/// </summary>
	IEnumerator verticalTakeOff()
	{
		m_CurrentVerticalSpeed = Mathf.Lerp(m_CurrentVerticalSpeed, InitialVerticalSpeed, 0.01f);

		transform.position = Vector3.Lerp(transform.position, VerticalTarget, m_CurrentVerticalSpeed);

		yield return new WaitForSeconds(InitialVerticalTime);

		m_Trace = true;
	}

	void FixedUpdate()
	{
		if(m_Start)
		{
			if(!m_TakenOff)
			{
				if(Target.transform.position.z>150)
				{
					m_TakenOff = true;
					EmessionEffect.SetActive(true);
					if(m_WhistleSoundFX!=null)
						m_WhistleSoundFX.Play();
				}
			}
			else if(m_TakenOff && !m_Trace)
			{		
				StartCoroutine("verticalTakeOff");
			}
			else if(!m_Exploded && m_Trace)
			{
				transform.LookAt(Target.transform.position);
		
				// m_CurrentSpeed starts at 0 and creeps toward Speed, so the homing starts slow and
				// speeds up.
				m_CurrentSpeed = Mathf.Lerp(m_CurrentSpeed, Speed, 0.001f);

				transform.position = Vector3.Lerp(transform.position, Target.transform.position, m_CurrentSpeed);
		
				if(Vector3.Distance(transform.position, Target.transform.position)<MinDistanceToExplode)
				{
					Explode();
				}
			}
		}
	}
}
