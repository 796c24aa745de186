/*
 * Launches the player on a ballistic arc to the last node of the attached iTweenPath when the
 * player enters this trigger, so that it arrives after Duration seconds. The component claims the
 * player through the controller's CurrentBounceToTarget field. It can freeze the player until a
 * coroutine calls Cancel just before landing, lift the Z position freeze during flight, and hold
 * the player's facing each physics step. Cancel does nothing if a later bounce has taken the
 * player over.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (iTweenPath))]
[ExecuteInEditMode]
public class TALTADORBounceToTarget : MonoBehaviour {
	
	bool bouncing = false;
    public bool UnFreezeZTemporarily = false;
    public bool FreezeUntilTarget = true;
    public bool ChangePlayerDirection = true;
    public float MinDistanceToStop = 5f;

    TALTADORCharacterController.PlayerDirections PlayerDirection = TALTADORCharacterController.PlayerDirections.Direction_Right;

    public float Duration = 2f;
    GameObject playerObject;

    Vector3 lastPoint;
    
    void Start () {	
        iTweenPath path=GetComponent<iTweenPath>();
        // lastPoint is the landing point that Bounce aims at and that the facing choice compares
        // against.
        if (path!=null)
            lastPoint = path.nodes[path.nodeCount - 1];	
	}

    IEnumerator waitToUnfreeze() {
        // Ending 0.02 s before the flight time gives control back just before the player reaches
        // the target.
        yield return new WaitForSeconds(Duration - 0.02f);
        Cancel();
    }

    public void Cancel() {
        // If another bounce component claimed the player since this one fired, this one leaves the
        // freeze and constraints alone, because they now belong to the newer bounce.
        if (playerObject.GetComponent<TALTADORCharacterController>().CurrentBounceToTarget != this)
            return;
        if (FreezeUntilTarget)
            playerObject.GetComponent<TALTADORCharacterController>().UnFreeze();
        bouncing = false;
        if (UnFreezeZTemporarily)
            playerObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
    }

	void onComplete() {
        bouncing = false;
        playerObject.rigidbody.isKinematic = false;
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag =="Player") {
			playerObject = other.gameObject;
			playerObject.GetComponent<TALTADORCharacterController>().ReleaseFromBouncer();
            // The player is claimed here, so the Cancel that the coroutine runs later passes its
            // ownership check.
            playerObject.GetComponent<TALTADORCharacterController>().CurrentBounceToTarget = this;
            playerObject.GetComponent<TALTADORCharacterController>().playerSoundFX.playEnemyHeadHitSFX();
            if(UnFreezeZTemporarily) 
                playerObject.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            Bounce(playerObject.rigidbody);
            if (ChangePlayerDirection) {
                if (lastPoint.x > playerObject.transform.position.x) {
                    PlayerDirection = TALTADORCharacterController.PlayerDirections.Direction_Right;
                }
                else {
                    PlayerDirection = TALTADORCharacterController.PlayerDirections.Direction_Left;
                }
            }
            bouncing = true;
		}
	}

	/// <summary>
	/// Applies an impulse of mass × (speed − current velocity) on one axis, so that axis's velocity
	/// becomes exactly speed and the other axes are untouched. With mass 2, velocity.x 1 and speed
	/// 4, the impulse is 6 and the new velocity is 1 + 6/2 = 4. zPath is checked before vertical.
	/// </summary>
	protected virtual void setRunPhysics(Rigidbody body, float speed, bool vertical = false, bool zPath=false) {
		
		if (zPath) {
            float speedDiff = speed - body.velocity.z;
            float overAllForce = body.mass * speedDiff;

            body.AddForce(new Vector3(0,0, overAllForce), ForceMode.Impulse);
		}
		else if (vertical) {

			float speedDiff = speed - body.velocity.y;
			float overAllForce = body.mass * speedDiff;
			body.AddForce(new Vector3(0,  overAllForce), ForceMode.Impulse);
		}else {
			
			
			float speedDiff = speed - body.velocity.x;
			float overAllForce = body.mass * speedDiff;
			body.AddForce(new Vector3( overAllForce, 0), ForceMode.Impulse);
		}	
	}
	
	void Bounce(Rigidbody body) {
        if (FreezeUntilTarget)
            playerObject.GetComponent<TALTADORCharacterController>().FullFreeze();

        StartCoroutine(waitToUnfreeze());
		float vx = (lastPoint.x  - playerObject.transform.position.x)/ Duration;
		// vy solves target = start + v·T − ½·g·T² for v. With T = 2, gravity −9.81 and a target 1
		// unit higher, vy = (1 + 19.62) / 2 = 10.31, and 10.31·2 − 19.62 = 1.
		float vy = (lastPoint.y  + 0.5f * -Physics.gravity.y * Duration * Duration - playerObject.transform.position.y) / Duration ;
        float vz = (lastPoint.z  + 0.5f * -Physics.gravity.z * Duration * Duration - playerObject.transform.position.z) / Duration;

         setRunPhysics(playerObject.rigidbody, vx, false, false);
         setRunPhysics(playerObject.rigidbody, vy, true, false);
         setRunPhysics(playerObject.rigidbody, vz, false, true);
	}
	
	void FixedUpdate () {
        // The facing chosen on entry is written again on every physics step, so it holds for the
        // whole flight.
        if (bouncing && ChangePlayerDirection) {
            playerObject.GetComponent<TALTADORCharacterController>().PlayerDirection = PlayerDirection;
        }
	}
}
