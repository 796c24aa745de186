using UnityEngine;

/// <summary>
/// One ragdoll bone. A weapon touching it sends the hit to the manager on a parent.
/// </summary>
public class TALTADOREnemyRagdol : MonoBehaviour {
	
	public GameObject Target;
	
	public bool ForceKinematic;
	
	private TALTADOREnemyRagdollManager m_Manager;
	// Use this for initialization
	void Start () {
		m_Manager = transform.GetComponentInParent<TALTADOREnemyRagdollManager>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="Weapon")
		{
			// Throws when no TALTADOREnemyRagdollManager is on this object or a parent.
			m_Manager.Hit(this);
		}
	}
}
