/*
 * Pushes the ball along x toward Speed every physics step. With a Dog assigned, coming within
 * WarningDistance sends "Jump" once, and passing the Dog's x sends "WarningFinished". After that,
 * the ball respawns at its start position once off-screen. Without a Dog and with Respawn set, it
 * respawns when it has been seen once, is now off-screen, and has x speed below 1.
 */
using UnityEngine;

public class TALTADORRollingBall : MonoBehaviour {
	public GameObject Dog;
	public float WarningDistance=3;
	public float Speed=10;
	public bool Respawn=true;
	private bool warn;
	private bool msgSent;
	private Vector3 initialPosition;

	void respawn()
	{
		warn=false;
		msgSent=false;
		transform.position=initialPosition;
		}
		


	// Use this for initialization
	void Start () {

		initialPosition=transform.position;
	
	}


	private bool firstVisible;
	protected virtual void setRunPhysics(float speed)
	{
		
		var velocity= rigidbody.velocity;
		// The impulse mass × (Speed − vx) sets vx to Speed in one step; for example, mass 2, Speed
		// 10 and vx 4 give an impulse of 12, a change of 6.
		float velChange = speed  - (velocity.x);
		float force = rigidbody.mass * velChange;
		rigidbody.AddForce(new Vector3(force,0,0),ForceMode.Impulse );
	}
	void FixedUpdate () {
		if(renderer.isVisible)
		{
			firstVisible=true;
		}
		setRunPhysics(Speed);

		if(Dog!=null)
		{

		if(warn)
		{
				// Once warned, the distance check is skipped: the ball first waits to pass the
				// Dog, then, with msgSent set, waits to be off-screen, and respawn clears both
				// flags.
				if(!msgSent)
		{
			if(transform.position.x>Dog.transform.position.x)
			{
				Dog.SendMessage("WarningFinished");
				msgSent=true;
				}

			}
			else
			{
				if(!renderer.isVisible)
				{
					respawn();
					}
				}
			return;
			}
		float dist=Vector3.Distance(transform.position,Dog.transform.position);

		if(dist<WarningDistance)
		{
			Dog.SendMessage("Jump");
			warn=true;
			}
		}
		else if(Respawn)
		{
			if(firstVisible && !renderer.isVisible)
			{
				if(Mathf.Abs( rigidbody.velocity.x)<1)
				{
					
					respawn();
					}
		}
		}
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
