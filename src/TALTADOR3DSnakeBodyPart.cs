/*
 * Makes a body segment trail goLeader and turn toward its own motion. FixedUpdate moves it: in 3D
 * mode it lerps toward the leader only when farther than MinDistance, and in 2D mode it is held
 * exactly VerticalSpacing from the leader along their current offset. Update then measures the
 * frame's displacement and rotate turns the segment toward it, with BodyRotationOffset added.
 */
using UnityEngine;

public class TALTADOR3DSnakeBodyPart : MonoBehaviour {

	public GameObject goLeader;
	public bool Use2DRotationOnly;
	public bool UseLimits;
	public float MinDistance= 20;
	public float MinAngle = -90;
	public float MaxAngle = 90;
	public float  VerticalSpacing = 1f;
	public float RotationLerpSpeed = 0.1f;

	private Vector3 CurrentSpeed = new Vector3();
	private Vector3 PreviousPosition = new Vector3();
	public Vector3 BodyRotationOffset  = new Vector3();
	// Use this for initialization
	void Start () {

		PreviousPosition = transform.position;

	}

	void FixedUpdate(){

		if(goLeader == null)return;
		if(!Use2DRotationOnly){
			if(Vector3.Distance(transform.position,goLeader.transform.position)>MinDistance){
				transform.position = Vector3.Lerp(transform.position,goLeader.transform.position, RotationLerpSpeed);
			}
		}else{

			// If the segment sits on the leader, the normalized offset is zero and it stays there.
			Vector3 direction = transform.position - goLeader.transform.position;
			direction = direction.normalized * VerticalSpacing;
			transform.position = (direction+goLeader.transform.position);

		
		}


	}

	
	void Update () {

		CurrentSpeed = transform.position - PreviousPosition;
		PreviousPosition = transform.position;
		rotate();
	}



	void rotate()
	{


		if(!Use2DRotationOnly){
			// A still segment keeps its last rotation.
			if(CurrentSpeed != Vector3.zero){
				Quaternion qto = new Quaternion();
				qto.eulerAngles = (Quaternion.LookRotation(CurrentSpeed.normalized)).eulerAngles + BodyRotationOffset;
				transform.rotation = Quaternion.Lerp(transform.rotation,qto, RotationLerpSpeed);
			}
		}else{
			if(CurrentSpeed != Vector3.zero){
				// Atan2(x, y) measures from +Y toward +X, so moving right (1,0) gives 90 and the
				// rotation of -90 about Z turns the segment clockwise to face right.
				float angle = Mathf.Atan2( CurrentSpeed.x, CurrentSpeed.y ) * Mathf.Rad2Deg;
				if(UseLimits){

					angle = TALTADOR3DSnakeCreator.ClampAngle(angle,MinAngle,MaxAngle);
				}
				Quaternion qto = Quaternion.AngleAxis(-angle,new Vector3(0,0,1));
				qto.eulerAngles += BodyRotationOffset;
				transform.rotation = Quaternion.Lerp(transform.rotation,qto, RotationLerpSpeed);
			}



		}
		
		
	}

}
