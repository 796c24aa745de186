using UnityEngine;

[RequireComponent(typeof(Ferr2D_Path))]
public class TALTADORFastPathTween : MonoBehaviour
{
    public float Speed = 0.1f;

    private Ferr2D_Path path;
    private Vector3[] verts;

    // Use this for initialization
    void Start()
    {
        // The path vertices are copied once, so later path edits are not followed.
        path = GetComponent<Ferr2D_Path>();
        verts = new Vector3[path.Count];
        for (int index = 0; index < path.Count; index++)
        {
            verts[index] = path.pathVerts[index];
        }
        // Speed is passed to LeanTween as the tween time; the path's end runs OnFastPathComplete.
        LeanTween.moveSpline(gameObject, verts, Speed).setOnComplete(() => SendMessage("OnFastPathComplete", SendMessageOptions.DontRequireReceiver));
    }

    // Update is called once per frame
    void Update()
    {
    }
}
