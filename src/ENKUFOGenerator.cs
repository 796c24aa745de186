/*
 * Spawns a formation of Count enemies from a template once the generator lies less than 200 units
 * ahead of the spaceship on x. Every physics step it then steers them along a circle, a pulsing
 * circle or a vertical wave by setting their rigidbody velocities. mObjects maps each enemy to a
 * phase in radians that is added to the shared angle, so the whole formation moves as one. Dead
 * enemies leave the map through RemoveUFO, and when the map is empty a prize spawns once at the
 * last tracked position. When the ship is more than 200 units past the generator, it destroys its
 * remaining enemies and then itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ENKUFOGenerator : MonoBehaviour
{

    public GameObject ObjectTemplate = null;
    public int Count = 4;

    private float angle = 0;
    public float Speed = 1;
    public float Radius = 6f;
    public GameObject Spaceship = null;
    public GameObject Prize = null;
    public GameObject ParentPivot = null;
    public ENKUFO.UFOTypes UFOType = ENKUFO.UFOTypes.Fall_On_Death;
    public bool GenerateOnStart = false;

    private bool generated = false;
    private bool prizeClaimed = false;

    /// <summary>
    /// Maps each enemy to its phase, spaced 360/Count degrees apart and stored in radians. For
    /// example, Count 4 gives phases 0, π/2, π and 3π/2.
    /// </summary>
    private Dictionary<GameObject, float> mObjects = new Dictionary<GameObject, float>();
    public float HorizontalSpacing = 10f;
    public float amplitude = 2f;
    public float omega = 0.5f;

    public bool MoveForward = false;
    /// <summary>
    /// Overwritten on each removal, and also copied every step while exactly one enemy remains.
    /// </summary>
    private Vector3 lastUFOPosition = new Vector3();
    /// <summary>
    /// A distance budget: each step that moves the ships subtracts |MovingSpeed|. Movement stops
    /// once the budget reaches zero or less, so 10 with a speed of 1 gives ten steps.
    /// </summary>
    public float MoveDistance = 10f;
    public float MovingSpeed = 1f;

    public void RemoveUFO(GameObject ufo)
    {
        // Enemies removed here are no longer moved, and the count reaching zero triggers the
        // prize, which drops where the last one removed was.
        lastUFOPosition = ufo.transform.position;
        mObjects.Remove(ufo);
    }
    void Start()
    {
        if (GenerateOnStart)
        {
            generateUfos();
        }
    }
    public enum PathShapes
    {
        Path_Circular,
        Path_Wave,
        Path_ShrinkAndGrow
    }

    public PathShapes PathShape = PathShapes.Path_Circular;


    /// <summary>
    /// The generated flag limits spawning to one time, even though FixedUpdate calls this on every
    /// step the ship is in range. The circular and shrink shapes place the enemies evenly on a
    /// circle of Radius around the generator. The wave shape lines them up HorizontalSpacing apart,
    /// starting one spacing to the right, with their heights taken from one sine period.
    /// </summary>
    void generateUfos()
    {
        if (generated)
            return;

        generated = true;

        float shift = 0f;

        if (PathShape == PathShapes.Path_Circular || PathShape == PathShapes.Path_ShrinkAndGrow)
        {
            for (int x = 0; x < Count; x++)
            {
                float destinationX = (Radius * Mathf.Cos(shift * Mathf.Deg2Rad) + transform.position.x);
                float destinationY = (Radius * Mathf.Sin(shift * Mathf.Deg2Rad) + transform.position.y);
                Vector3 Destination = new Vector3(destinationX, destinationY, transform.position.z);
                GameObject spawnObj = (GameObject)Instantiate(ObjectTemplate, Destination, ObjectTemplate.transform.rotation);
                spawnObj.SetActive(true);
                spawnObj.GetComponent<ENKUFO>().UFOGenerator = gameObject;
                spawnObj.GetComponent<ENKUFO>().UFOType = UFOType;
                mObjects.Add(spawnObj, (shift * Mathf.Deg2Rad));
                shift += (360f / Count);


                // Setting transform.parent keeps each object's world position, so the spawn points
                // are not changed by the pivot.
                if (ParentPivot != null)
                    spawnObj.transform.parent = ParentPivot.transform;
            }
        }
        else if (PathShape == PathShapes.Path_Wave)
        {
            for (int x = 0; x < Count; x++)
            {
                float destinationX = ((x + 1) * HorizontalSpacing) + transform.position.x;
                float destinationY = (Radius * Mathf.Sin(shift * Mathf.Deg2Rad) + transform.position.y);
                Vector3 Destination = new Vector3(destinationX, destinationY, transform.position.z);
                GameObject spawnObj = (GameObject)Instantiate(ObjectTemplate, Destination, ObjectTemplate.transform.rotation);
                spawnObj.GetComponent<ENKUFO>().UFOGenerator = gameObject;
                spawnObj.GetComponent<ENKUFO>().UFOType = UFOType;
                spawnObj.SetActive(true);
                mObjects.Add(spawnObj, (shift * Mathf.Deg2Rad));
                shift += (360f / Count);

                if (ParentPivot != null)
                    spawnObj.transform.parent = ParentPivot.transform;
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
        // A positive delta means the generator is still ahead of the ship on x.
        float deltaX = gameObject.transform.position.x - Spaceship.transform.position.x;

        if (deltaX > 0 && deltaX < 200)
        {
            generateUfos();
        }
        else if (deltaX < -200)
        {
            // Enemies that are still alive are destroyed together with the generator, because
            // nothing else moves them.
            foreach (KeyValuePair<GameObject, float> obj in mObjects)
            {
                Destroy(obj.Key);
            }
            mObjects.Clear();
            Destroy(gameObject);
            return;
        }

        // Before spawning there is nothing to move, and an empty map here would trigger the prize
        // at once.
        if (!generated)
            return;

        if (PathShape == PathShapes.Path_Circular)
        {
            updateCircularShape();
        }
        else if (PathShape == PathShapes.Path_Wave)
        {
            updateWaveShape();
        }
        else if (PathShape == PathShapes.Path_ShrinkAndGrow)
        {
            updateShrinkAndGrowShape();
        }

        if (mObjects.Count == 0)
        {


            // The prize spawns once, at z 0, where the last enemy was removed.
            if (Prize != null && prizeClaimed == false)
            {
                lastUFOPosition.z = 0;
                GameObject spawnObj = (GameObject)Instantiate(Prize, lastUFOPosition, Prize.transform.rotation);
                spawnObj.SetActive(true);
                prizeClaimed = true;
            }
        }
        else if (mObjects.Count == 1)
        {
            // With one enemy left, its position is copied every step, so the prize spot follows
            // that enemy.
            foreach (KeyValuePair<GameObject, float> obj in mObjects)
            {

                lastUFOPosition = obj.Key.transform.position;

            }
        }

        if(MoveForward)
        {
            if (MoveDistance > 0)
            {
                MoveShipsForward(MovingSpeed);
                MoveDistance -= Mathf.Abs(MovingSpeed);
            }
        }  
    }

    void MoveShipsForward(float speed)
    {
        foreach (KeyValuePair<GameObject, float> obj in mObjects)
        {
            if (obj.Key == null)
                continue;
            // Sets the x velocity to MovingSpeed with one impulse of mass times the velocity gap.
            setRunPhysics(MovingSpeed, obj.Key.transform.rigidbody);

            // A Slerp with t = 0.008 moves each enemy a small fraction of the way toward z = 0
            // every step, so it eases onto the play plane.
            obj.Key.transform.position = Vector3.Slerp(obj.Key.transform.position, new Vector3(obj.Key.transform.position.x, obj.Key.transform.position.y, 0), 0.008f);
        }

    }

    void setRunPhysics(float speed, Rigidbody body)
    {
        
        float velChange = speed - body.velocity.x;
        float force = body.mass * velChange;
        body.AddForce(new Vector3(force, 0, 0), ForceMode.Impulse);
    }

    /// <summary>
    /// Aims each enemy at its point on the circle, then picks the velocity that covers the offset
    /// in one step. For example, an offset of 0.2 over a deltaTime of 0.02 gives a velocity of 10.
    /// </summary>
    void updateCircularShape()
    {
        foreach (KeyValuePair<GameObject, float> obj in mObjects)
        {
            if (obj.Key == null)
                continue;

            float _angle = angle + obj.Value;
            // At most one full turn is removed, so a single step keeps the angle near one turn
            // either way. Cos and sin return the same values whether or not the wrap is applied.
            if (_angle > (2 * Mathf.PI))
            {
                _angle -= (2 * Mathf.PI);
            }
            else if (_angle < -(2 * Mathf.PI))
            {
                _angle += (2 * Mathf.PI);
            }

            float destinationX = (Radius * Mathf.Cos(_angle)) + transform.position.x;
            float destinationY = (Radius * Mathf.Sin(_angle)) + transform.position.y;
            Vector3 Destination = new Vector3(destinationX, destinationY, 0);
            Vector3 velocity = (Destination - obj.Key.transform.position);
            velocity /= (Time.deltaTime);

            moveWithPhysics(velocity.x, velocity.y, 0, obj.Key.transform.rigidbody);

        }
        // Speed is measured in degrees per physics step, so a Speed of 1 makes one full turn every
        // 360 steps.
        angle += Speed * Mathf.Deg2Rad;
    }

    void updateShrinkAndGrowShape()
    {
        foreach (KeyValuePair<GameObject, float> obj in mObjects)
        {
            if (obj.Key == null)
                continue;

            float _angle = angle + obj.Value;
            if (_angle > (2 * Mathf.PI))
            {
                _angle -= (2 * Mathf.PI);
            }
            else if (_angle < -(2 * Mathf.PI))
            {
                _angle += (2 * Mathf.PI);
            }

            // The factor cos(time) + 2 swings between 1 and 3, so the ring pulses between Radius
            // and three times Radius.
            float destinationX = (Radius * Mathf.Cos(_angle) * (Mathf.Cos(Time.time) + 2)) + transform.position.x;
            float destinationY = (Radius * Mathf.Sin(_angle)) * (Mathf.Cos(Time.time) + 2) + transform.position.y;
            Vector3 Destination = new Vector3(destinationX, destinationY, 0);
            Vector3 velocity = (Destination - obj.Key.transform.position);
            velocity /= (Time.deltaTime);

            moveWithPhysics(velocity.x, velocity.y, 0, obj.Key.transform.rigidbody);

        }
        angle += Speed * Mathf.Deg2Rad;
    }

    void updateWaveShape()
    {
        foreach (KeyValuePair<GameObject, float> obj in mObjects)
        {
            if (obj.Key == null)
                continue;

            float _angle = angle + obj.Value;
            if (_angle > (2 * Mathf.PI))
            {
                _angle -= (2 * Mathf.PI);
            }
            else if (_angle < -(2 * Mathf.PI))
            {
                _angle += (2 * Mathf.PI);
            }

            // x keeps the enemy's current position, so the wave steers only up and down, and
            // sideways motion comes only from MoveShipsForward.
            float destinationX = obj.Key.transform.position.x;
            // The height swings by amplitude × Radius around the generator: amplitude 2 with
            // Radius 6 gives ±12. An omega of 0.5 halves the rate of the swing.
            float destinationY = ((amplitude * Radius) * Mathf.Sin(omega * _angle)) + transform.position.y;
            Vector3 Destination = new Vector3(destinationX, destinationY, 0);
            Vector3 velocity = (Destination - obj.Key.transform.position);
            velocity /= (Time.deltaTime);
            
            moveWithPhysics(velocity.x, velocity.y, 0, obj.Key.transform.rigidbody);
        }
        angle += Speed * Mathf.Deg2Rad;
    }

    /// <summary>
    /// Applies the same mass-times-velocity-gap impulse on all three axes. Gravity is switched off
    /// so it does not pull against the velocity set each step.
    /// </summary>
    void moveWithPhysics(float x, float y, float z, Rigidbody body)
    {
        body.useGravity = false;
        Vector3 velocity = body.velocity;
        float velChange = x - velocity.x;
        float force = body.mass * velChange;

        float velChange2 = y - velocity.y;
        float force2 = body.mass * velChange2;

        float velChange3 = z - velocity.z;
        float force3 = body.mass * velChange3;

        body.AddForce(new Vector3(force, force2, force3), ForceMode.Impulse);
    }
}
