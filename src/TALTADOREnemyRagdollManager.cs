/*
 * Keeps a hidden set of ragdoll pieces copying their Target objects' poses, and swaps them in as
 * physics bodies when any piece is hit. FixedUpdate snaps each piece onto its Target while not
 * paused; Hit pauses that, shows the pieces, frees their rigidbodies and hides the Targets. After
 * TransitionTime the pieces turn kinematic and ease back 10% per step toward the Targets, and one
 * second later the Targets are shown again and snapping resumes.
 */
using UnityEngine;
using System.Collections;

public class TALTADOREnemyRagdollManager : MonoBehaviour {

	TALTADOREnemyRagdol[] m_Dolls;

	public float TransitionTime = 2;

	public float Force = 10;

	bool pause = false;
	bool reEnable = false;
	// Use this for initialization
	void Start () {
		m_Dolls = GetComponentsInChildren<TALTADOREnemyRagdol>();

		foreach(var d in m_Dolls)
		{
			// Kinematic at start so the pieces follow the pose copied in FixedUpdate instead of
			// falling.
			d.rigidbody.isKinematic = true; 
			showTarget(d.gameObject, false);
		}

	}

	void showTarget(GameObject target, bool show)
	{
		var renderers = target.GetComponentsInChildren<Renderer>();

		foreach (var r in renderers) {
			r.enabled = show;			
		}
	}

	IEnumerator waitToKinematic()
	{
		yield return new WaitForSeconds(TransitionTime);
		
		foreach(var r in m_Dolls)
		{
			r.rigidbody.isKinematic = true;
		}
		
		
		reEnable = true;
		
		StopCoroutine("waitToLerp");
		StartCoroutine("waitToLerp");
	}

	IEnumerator waitToLerp()
	{
		yield return new WaitForSeconds(1);
		pause = false;
		reEnable = false;
		foreach(var r in m_Dolls)
		{
			showTarget(r.gameObject, false);
			showTarget(r.Target, true);
		}
	}

	public void Hit(TALTADOREnemyRagdol hitDoll){

		pause = true;
		
		foreach(var doll in m_Dolls)
		{
			showTarget(doll.gameObject, true);
			
			// ForceKinematic pieces stay kinematic and keep the pose they had when the hit came.
			if(!doll.ForceKinematic)
				doll.rigidbody.isKinematic = false;
			
			showTarget(doll.Target, false);
		}

		hitDoll.rigidbody.AddExplosionForce(Force, hitDoll.transform.position, 5);

		// A repeated hit restarts the TransitionTime wait and ends any easing back from the last
		// one.
		StopCoroutine("waitToLerp");
		reEnable = false;
		StopCoroutine("waitToKinematic");
		StartCoroutine("waitToKinematic");

	}

	void FixedUpdate()
	{
		if(!pause)
		{
			foreach(var r in m_Dolls)
			{
				r.transform.position = r.Target.transform.position;

				Quaternion rot = new Quaternion();
				rot.eulerAngles = r.Target.transform.rotation.eulerAngles;
				r.transform.rotation = rot;
			
			}
		}
		else if(reEnable)
		{
			
			foreach(var r in m_Dolls)
			{
				r.transform.position = Vector3.Lerp(r.transform.position, r.Target.transform.position, 0.1f);
				
				Quaternion rot = new Quaternion();
				rot.eulerAngles = r.Target.transform.rotation.eulerAngles;
				r.transform.rotation = Quaternion.Lerp(r.transform.rotation, rot, 0.1f);
			}
		}
	}
}
