// Stand-in for the iTween Path Editor package (iTweenPath): the list of path nodes and the
// static registry the game clears on each load; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };

    /// <summary>The editor keeps this equal to the number of nodes; here it is read from them.</summary>
    public int nodeCount { get { return nodes.Count; } }
}
