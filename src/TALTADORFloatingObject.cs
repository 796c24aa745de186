/*
 * Keeps an object afloat: below WaterLevel its upward velocity is raised to at least SinkSpeed.
 * Once the player has touched its trigger with AutoMove set, it is also pushed sideways by Speed
 * every physics step.
 */
using UnityEngine;

public class TALTADORFloatingObject : MonoBehaviour
{
    public float WaterLevel;
    public float Speed;
    public float SinkSpeed = 2f;
    public bool AutoMove;
    private bool startMoving;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && AutoMove)
        {
            startMoving = true;
        }
    }

    void FixedUpdate()
    {
        if (transform.position.y < WaterLevel)
        {
            if (transform.rigidbody.velocity.y < SinkSpeed)
            {
                transform.rigidbody.velocity = new Vector3(rigidbody.velocity.x, SinkSpeed, rigidbody.velocity.z);
            }
            if (AutoMove && startMoving)
            {
                rigidbody.AddForce(new Vector3(Speed, 0, 0), ForceMode.Impulse);
            }
        }
    }
}
