using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the enemies the player's sword and stomp can hit. Each enemy overrides setHit with its
/// own death; OnHit receives the collider that was struck.
/// </summary>
public class TALTADOREnemy : MonoBehaviour {

	public virtual void setHit()
	{
	}

	public virtual void OnHit(Collider other)
	{
	}
}
