// Stand-in for the Ferr2D Terrain package's Ferr2D_Path: the path's vertices in local space.
using System.Collections.Generic;
using UnityEngine;

public class Ferr2D_Path : MonoBehaviour
{
    public List<Vector2> pathVerts = new List<Vector2>();

    public int Count { get { return pathVerts.Count; } }

    /// <summary>A copy of the vertices as they are stored.</summary>
    public List<Vector2> GetVertsRaw()
    {
        return new List<Vector2>(pathVerts);
    }
}
