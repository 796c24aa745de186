/*
 * Pupil that eases 10% per physics step toward the point MovementRadius from its start position in
 * the player's direction, keeping its own z; a step that would leave that radius is undone.
 */
using UnityEngine;

public class TALTADOREyePupil : MonoBehaviour {


	private GameObject m_PlayerObject;

	public float MovementRadius = 3;

	Vector3 origin;
	// Use this for initialization
	void Start () {
		origin = transform.position;

		TALTADORCharacterController ctrl = FindObjectOfType(typeof(TALTADORCharacterController)) as TALTADORCharacterController;
		// Without a TALTADORCharacterController in the scene, the pupil never moves.
		if(ctrl!=null)
			m_PlayerObject  = ctrl.gameObject;


	}
	
	void FixedUpdate ()
	{
		if(m_PlayerObject!=null)
		{
			var direction = m_PlayerObject.transform.position - transform.position;

			direction= direction.normalized;

			Vector3 prev = transform.position;

			Vector3 target = Vector3.Lerp(transform.position, origin + direction*MovementRadius, 0.1f);            
			target.z = transform.position.z;

			transform.position = target;

			if(Vector3.Distance(origin, transform.position) > MovementRadius)
			{
				transform.position = prev;

			}
		}
	}
}
