/*
 * Moves a platform back and forth on x around PivotPoint by a cosine, spins it one degree about y
 * each step, and makes it rise while the player stands on it. After the player leaves, it sinks
 * back to its starting height. The trigger callbacks set moveUp, and FixedUpdate turns the
 * resulting target point into a velocity that covers it in one step. allowReturn and the delayed
 * coroutine make sure a sink starts only if the player stays off for 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class TALTADORSpiralCube : MonoBehaviour
{

    public GameObject PivotPoint = null;
    public GameObject NextCube = null;

    private Vector3 startPosition = new Vector3();
    public float RotationSpeed = 3;
    public float StartingAngle = 0;

    private float angle = 0f;

    private float Radius;
    private float moveUp;
    private bool backToOrigin = false;
    private bool allowReturn = false;
    

    void Start()
    {
        startPosition = transform.position;
        // The radius is the horizontal distance to the pivot at start. StartingAngle is given in
        // degrees.
        Radius = Mathf.Abs(startPosition.x - PivotPoint.transform.position.x);
        angle = (StartingAngle) * Mathf.Deg2Rad;
    }

    void OnTriggerEnter(Collider other)
    {
        
        if (other.tag == "Player")
        {
            // The player takes the platform's velocity on landing so it rides along with the
            // platform.
            other.gameObject.rigidbody.velocity = rigidbody.velocity;

            
        }
    }

    void OnTriggerStay(Collider other)
    {

        if (other.tag == "Player")
        {
            if(NextCube!=null)
            {
            // The platform rises until it reaches the next cube's y minus that cube's height minus
            // twice the player's height. For example, with the next cube at 10, a cube height of 1
            // and a player height of 2, it stops at 5.
            float newYpos = NextCube.transform.position.y - NextCube.renderer.bounds.size.y - (other.gameObject.renderer.bounds.size.y*2);

            
            if (transform.position.y < newYpos)
                {
                    moveUp = 0.1f;
                }else
                {
                    moveUp = 0;
                }
            }else
            {
                moveUp = 0.1f;
            }

            // Clearing this while the player stays on cancels a return scheduled by a brief exit.
            allowReturn = false;
            other.gameObject.GetComponent<TALTADORCharacterSpiralController>().CurrentCube = gameObject;
            
            
        }
    }

    IEnumerator delayReturn()
    {
        yield return new WaitForSeconds(0.1f);
        if (allowReturn)
        {
            moveUp = -0.1f;
            backToOrigin = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            // Only the platform's x velocity is passed on at exit, and the player keeps its own
            // vertical motion.
            other.gameObject.rigidbody.velocity = new Vector3(rigidbody.velocity.x, other.gameObject.rigidbody.velocity.y, other.gameObject.rigidbody.velocity.z);
            allowReturn = true;
            StartCoroutine("delayReturn");
        }
    }
    void FixedUpdate()
    {
        if (angle > (2 * Mathf.PI))
        {
            angle = 0;
        }
        else if (angle < -(2 * Mathf.PI))
        {
            angle = 0;
        }



        float destinationX = (Radius * Mathf.Cos(angle)) + PivotPoint.transform.position.x;

        if (backToOrigin)
        {
            // The platform sinks 0.1 per step until it is at or below its start height, then holds
            // there.
            if (transform.position.y<=startPosition.y)
            {
                backToOrigin = false;
                moveUp = 0;

            }
        }
        float destinationY = transform.position.y + moveUp;
        Vector3 Destination = new Vector3(destinationX, destinationY, 0);
        Vector3 velocity = (Destination - transform.position);
        velocity /= (Time.deltaTime);

        transform.Rotate(0, 1, 0);

        moveWithPhysics(velocity.x, velocity.y, 0);
        angle += RotationSpeed * Mathf.Deg2Rad;
    }

    void moveWithPhysics(float x, float y, float z)
    {
        rigidbody.useGravity = false;
        Vector3 velocity = rigidbody.velocity;
        float velChange = x - velocity.x;
        float force = rigidbody.mass * velChange;

        float velChange2 = y - velocity.y;
        float force2 = rigidbody.mass * velChange2;

        float velChange3 = z - velocity.z;
        float force3 = rigidbody.mass * velChange3;

        rigidbody.AddForce(new Vector3(force, force2, force3), ForceMode.Impulse);
    }
}
