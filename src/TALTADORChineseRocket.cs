using UnityEngine;
using System.Collections;

/// <summary>
/// A weapon hit shows TriggerEffect. OnComplete arms the rocket. It takes off once Target's z
/// passes 150, rises toward 60 units above its start, then homes on Target and explodes within
/// MinDistanceToExplode.
/// </summary>
public class TALTADORChineseRocket : MonoBehaviour {


	public GameObject Target;
	public GameObject TriggerEffect;
	public GameObject ExplodeEffect;
	public GameObject EmessionEffect;

	private Vector3 VerticalTarget = new Vector3();

	bool m_Start = false;
	bool m_Takeff = false;
	bool m_Exploded = false;
	bool m_Trace = false;

	public float Speed = 0.1f;
	public float MinDistanceToExplode = 15;
	public float InitialVerticalSpeed = 1;
	public float InitialVerticalTime = 1;

	float m_TempSpeed;
	float m_TempInitialVertical;

	public UnityEngine.Events.UnityEvent m_OnExplodeEvent;

	public AudioSource m_WhistleSoundFX;
	public void OnComplete()
	{
		m_Start = true;

		if(TriggerEffect!=null)
			TriggerEffect.SetActive(false);
	}

	/// <summary>
	/// Hits are ignored once the rocket is armed.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(m_Start)
			return;

		if(other.tag=="Weapon")
		{
			var w = other.GetComponent<TALTADORPlayerWeapon>();
			if(w.Attacking)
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


	void Explode()
	{
		m_Exploded = true;

		// The explosion, and the hiding of Target, only run when ExplodeEffect is set, yet
		// m_Exploded is set in either case.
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

	IEnumerator verticalTakeOff()
	{
		// This step runs only once per call before the wait. Because FixedUpdate starts a new
		// coroutine every step until m_Trace is true, the rise is spread over many steps and the
		// speed builds up.
		m_TempInitialVertical = Mathf.Lerp(m_TempInitialVertical, InitialVerticalSpeed, 0.01f);

		transform.position = Vector3.Lerp(transform.position, VerticalTarget, m_TempInitialVertical);

		yield return new WaitForSeconds(InitialVerticalTime);

		m_Trace = true;
	}

	void FixedUpdate()
	{
		if(m_Start)
		{
			if(!m_Takeff)
			{
				if(Target.transform.position.z>150)
				{
					m_Takeff = true;
					EmessionEffect.SetActive(true);
					if(m_WhistleSoundFX!=null)
						m_WhistleSoundFX.Play();
				}
			}
			else if(m_Takeff && !m_Trace)
			{		
				StartCoroutine("verticalTakeOff");
			}
			else if(!m_Exploded && m_Trace)
			{
				transform.LookAt(Target.transform.position);
		
				// m_TempSpeed starts at 0 and creeps toward Speed, so the homing starts slow and
				// speeds up.
				m_TempSpeed = Mathf.Lerp(m_TempSpeed, Speed, 0.001f);

				transform.position = Vector3.Lerp(transform.position, Target.transform.position, m_TempSpeed);
		
				if(Vector3.Distance(transform.position, Target.transform.position)<MinDistanceToExplode)
				{
					Explode();
				}
			}
		}
	}
}
