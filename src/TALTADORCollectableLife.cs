using UnityEngine;
using System.Collections;

/// <summary>
/// Extra-life pickup. The player touching it carries it as ExtraLife; the next hit spends it
/// through DestroyLife instead of killing the player.
/// </summary>
public class TALTADORCollectableLife : MonoBehaviour {

	private TALTADORCharacterController m_Player;

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag != "Player")
			return;

		m_Player = other.gameObject.GetComponent<TALTADORCharacterController>();
		m_Player.ExtraLife = gameObject;

		// The life rides on the player, so the bubble ship can hide and show it with the player;
		// its trigger is switched off so it is not picked up again.
		collider.enabled = false;
		transform.parent = other.transform;
		transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Spends the life: the player no longer holds it and the object is removed.
	/// </summary>
	public void DestroyLife()
	{
		m_Player.ExtraLife = null;
		Destroy(gameObject);
	}
}
