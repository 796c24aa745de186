/*
 * Throws the player toward TargetObject with an impulse when the player collides with this object.
 * The bounced flag allows only one throw per contact until the player leaves the collision.
 * Velocities are zeroed first, so the throw does not depend on how the player arrived. Control can
 * be frozen, and a "bounce" animation trigger fires if an Animator is present.
 */
using UnityEngine;

public class TALTADORBouncer : MonoBehaviour {

    public GameObject TargetObject;
    public float Angle=45f;
    public bool FreezePlayer=false;

    bool bounced=false;
    // Use this for initialization
    void Start() {

    }

    void OnCollisionEnter(Collision other) {        
        if (other.gameObject.tag =="Player") {
            Bounce(other.rigidbody);
        }
    }

    void OnCollisionExit(Collision other) {
        if (other.gameObject.tag == "Player") {
            bounced = false;
        }
    }

    void Bounce( Rigidbody body) {

        if (bounced)
            return;
        bounced = true;

        body.velocity = new Vector3(0,0,0);
        body.angularVelocity = new Vector3(0, 0, 0);

        float dx = TargetObject.transform.position.x - body.transform.position.x;

        if (FreezePlayer) body.gameObject.GetComponent<TALTADORCharacterController>().FreezeControl(false);


        float dxabs = Mathf.Abs(dx);
        float time = 2;
        float vx =  dxabs / time; 

        float dy = Mathf.Abs(body.transform.position.y - TargetObject.transform.position.y);

        float gN = Physics.gravity.y;

        float thetaRadians = Angle * Mathf.PI / 180.0f;
        float cosSquared = Mathf.Cos(thetaRadians) * Mathf.Cos(thetaRadians);
        // Projectile launch speed from v² = g·dx² / (2·cos²θ·(dx·tanθ − dy)), taken as an absolute
        // value. With Angle 45, dx 10, dy 0 and g −9.81, this gives 490.5/5 = 98.1, so the speed
        // is about 9.9.
        float launchSpeed = Mathf.Sqrt(Mathf.Abs(.5f * gN * dxabs * dxabs / (cosSquared * dxabs * Mathf.Tan(thetaRadians) - dy * cosSquared)));

        float vertical = launchSpeed * body.mass;
        float horizForce = vertical;

        float forward = vertical;

        if (dx < 0) {
            forward = -vertical;
        }
        // The vertical impulse is speed × mass. The horizontal impulse is that value divided by
        // 2.5, with its sign set by which side the target lies on.
        Vector3 vel = new Vector3(forward/2.5f, vertical, 0);
        body.AddForce(vel, ForceMode.Impulse);

        if (GetComponent<Animator>() != null) {
            GetComponent<Animator>().SetTrigger("bounce");
        }
    }
    
	// Update is called once per frame
	void Update () {
	    
	}
}
