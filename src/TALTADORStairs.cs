/*
 * Places this object at a fixed horizontal distance from TargetObject's vertical axis, facing it
 * with RotateAngles added on top. It runs every frame in edit mode, and in play only when
 * updateInGame is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TALTADORStairs : MonoBehaviour {

    public GameObject TargetObject = null;
    private Vector3 TargetCenter = new Vector3();
    public Vector3 RotateAngles = new Vector3();
    public float distance = 0;
    public bool updateInGame = false;

	// Use this for initialization
	void Start () {

	}

    void updateObjectPosition()
    {
        // Using the object's own y makes LookAt turn only about the vertical axis.
        TargetCenter = new Vector3(TargetObject.transform.position.x, transform.position.y, TargetObject.transform.position.z);
        transform.LookAt(TargetCenter);
        Quaternion q;
        q = new Quaternion();
        q.eulerAngles = transform.rotation.eulerAngles + RotateAngles;
        transform.rotation = q;
        float dist = Vector3.Distance(TargetCenter, transform.position);

        // The object moves only when its distance falls outside the range from distance - 0.1 to
        // distance. The step of dist - distance puts it exactly at distance: a dist of 5 with a
        // distance of 3 moves it 2 closer.
        if (dist > distance || dist < (distance - 0.1f))
        {
            Vector3 dir = TargetCenter - transform.position;
            dir = dir.normalized;
            dir *= (dist - distance);

            transform.position += dir;
        }
    }
	// Update is called once per frame
	void Update () {
		if (updateInGame || !Application.isPlaying) {
			updateObjectPosition();
		}
    }
}
