using UnityEngine;
using System.Collections;

/// <summary>
/// Enemy that is attacking while the main player is within ReactionDistance of it along x, and
/// dies when the player stomps on it.
/// </summary>
public class TALTADOR3DEnemyController : MonoBehaviour {

	public float ReactionDistance = 2;

	private bool m_Dead;

	/// <summary>
	/// Read when the player touches the enemy or its weapon; a dead enemy never attacks.
	/// </summary>
	public bool IsAttacking
	{
		get
		{
			if(m_Dead)
				return false;

			return Mathf.Abs(transform.position.x - TALTADORGameData.MainPlayer.transform.position.x) < ReactionDistance;
		}
	}

	/// <summary>
	/// The player landed on it. The object is removed at the end of the frame; until then it no
	/// longer attacks.
	/// </summary>
	public void JumpHit()
	{
		m_Dead = true;
		Destroy(gameObject);
	}
}
