/*
 * Snake segment that, each physics step, is placed VerticalSpacing away from goLeader along the
 * line from the leader to itself, so it trails wherever the leader goes. Each frame it measures
 * its velocity from its position change and turns toward that heading around z.
 */
using UnityEngine;

public class TALTADORSnakeBody : MonoBehaviour {
	public GameObject goLeader;
	public float VerticalSpacing = 1;
	public float RotationLerpSpeed = 0.1f;
	private Vector3 CurrentSpeed;
	private Vector3 PreviousPosition;
	// Use this for initialization
	void Start () {

		PreviousPosition = transform.position;
	}

	private void FixedUpdate()
	{
		if(goLeader==null)
			return;

		Vector3 dir = transform.position - goLeader.transform.position;
		dir = dir.normalized;
		dir = dir * VerticalSpacing;
		transform.position = dir + goLeader.transform.position;
	}

	// Update is called once per frame
	void Update () {

		CurrentSpeed = (transform.position - PreviousPosition) / Time.deltaTime;
		PreviousPosition = transform.position;

		rotate();
	}

	void rotate()
	{
		if(CurrentSpeed!=Vector3.zero)
		{		
			// Atan2(x, y) measures the heading from +y, so moving right gives 90 degrees, applied
			// as -90 about z.
			float AngleRad = Mathf.Atan2(CurrentSpeed.x, CurrentSpeed.y);
			float AngleDeg = (180 / Mathf.PI) * AngleRad;
			
			Quaternion TargetRotation = Quaternion.AngleAxis(-AngleDeg, new Vector3(0, 0, 1));
			transform.rotation = Quaternion.Lerp(transform.rotation, TargetRotation, RotationLerpSpeed);
		}
	}
}
