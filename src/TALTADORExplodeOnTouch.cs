/*
 * Applies a one-time explosion force to this object's own rigidbody the first time it collides
 * with an object tagged TargetTag.
 */
using UnityEngine;

public class TALTADORExplodeOnTouch : MonoBehaviour
{
    public string TargetTag = "Player";
    public float ExplosionForce = 100.0f;
    public float Radius = 5.0f;

    private bool exploded;
    // Use this for initialization
    void Start()
    {
    }

    void OnCollisionEnter(Collision other)
    {
        if (exploded)
            return;

        if (other.gameObject.tag == TargetTag)
        {
            rigidbody.AddExplosionForce(ExplosionForce, rigidbody.worldCenterOfMass, Radius);
            // Setting this makes every later collision return at once, so the force is applied
            // only once.
            exploded = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
