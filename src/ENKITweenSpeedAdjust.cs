using UnityEngine;
using System.Collections;

/// <summary>
/// Moves its object along the nodes of its iTweenPath at Speed units a second while playing. The
/// spaceship copies CurrentSpeed, and a checkpoint restores CurrentDistance.
/// </summary>
[RequireComponent (typeof (iTweenPath))]
public class ENKITweenSpeedAdjust : MonoBehaviour {

	public float Speed = 10;

	private iTweenPath m_Path;
	private bool m_Playing;
	private float m_Distance;
	private Vector3 m_Velocity;

	/// <summary>
	/// How far along the path the object is. Setting it moves the object there.
	/// </summary>
	public float CurrentDistance
	{
		get { return m_Distance; }
		set
		{
			Vector3 direction;
			m_Distance = value;
			transform.position = pointAt(m_Distance, out direction);
		}
	}

	/// <summary>
	/// The object's velocity along the path; zero while stopped.
	/// </summary>
	public Vector3 CurrentSpeed
	{
		get { return m_Velocity; }
	}

	void Awake()
	{
		m_Path = GetComponent<iTweenPath>();
	}

	public void Play()
	{
		m_Playing = true;
	}

	public void Stop()
	{
		m_Playing = false;
		m_Velocity = Vector3.zero;
	}

	/// <summary>
	/// Moves in physics steps, the same steps in which the spaceship uses CurrentSpeed.
	/// </summary>
	void FixedUpdate()
	{
		if(!m_Playing)
			return;

		Vector3 direction;
		m_Distance += Speed * Time.fixedDeltaTime;
		transform.position = pointAt(m_Distance, out direction);
		m_Velocity = direction * Speed;

		// The end of the path stops the object there.
		if(m_Distance >= pathLength())
		{
			m_Distance = pathLength();
			Stop();
		}
	}

	float pathLength()
	{
		float length = 0;
		for(int i = 1; i < m_Path.nodeCount; i++)
		{
			length += Vector3.Distance(m_Path.nodes[i - 1], m_Path.nodes[i]);
		}
		return length;
	}

	/// <summary>
	/// The point at the given distance along the nodes and the direction of its segment. Distances
	/// past the end give the last node.
	/// </summary>
	Vector3 pointAt(float distance, out Vector3 direction)
	{
		direction = Vector3.zero;
		for(int i = 1; i < m_Path.nodeCount; i++)
		{
			Vector3 from = m_Path.nodes[i - 1];
			Vector3 to = m_Path.nodes[i];
			float segment = Vector3.Distance(from, to);
			direction = (to - from).normalized;
			if(distance <= segment)
			{
				return from + direction * Mathf.Max(distance, 0);
			}
			distance -= segment;
		}
		return m_Path.nodes[m_Path.nodeCount - 1];
	}
}
