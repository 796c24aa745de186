/*
 * Finds the vertices joined by a triangle edge to a given position in a mesh's vertex and triangle
 * arrays. Every vertex index whose position approximately equals the query is used, so seam
 * duplicates at one spot all contribute. For each of them, every triangle containing that index
 * supplies its other two corners. Results are deduplicated by approximate position: one method
 * returns the positions, the other the matching indexes. Each call walks all vertices and, for
 * each match, all triangles, so its cost grows with vertex count times triangle count.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshUtils : MonoBehaviour
{

    /// <summary>
    /// With vertices 3 and 7 at the query position and triangles (3,4,5) and (7,8,4), k=3 yields
    /// v[4] and v[5], and k=7 adds only v[8], because v[4] is already held.
    /// </summary>
    public static List<Vector3> findAdjacentNeighbors(Vector3[] v, int[] t, Vector3 vertex)
    {
        List<Vector3> adjacentV = new List<Vector3>();

        List<int> adjacentTriangle = new List<int>();

        int loop = 0;

        for (int k = 0; k < v.Length; k++)
        {

            if ((Mathf.Approximately(vertex.x, v[k].x)) && ((Mathf.Approximately(vertex.y, v[k].y)) && (Mathf.Approximately(vertex.z, v[k].z))))
            {

                int A = 0;

                int B = 0;

                bool isExist = false;



                // t is read in groups of three, with i as a triangle's start offset, so its length
                // is expected to be a multiple of three.
                for (int i = 0; i < t.Length; i += 3)
                {


                    // A triangle already taken for an earlier matching index is skipped, so its
                    // corners are not read twice.
                    if (!adjacentTriangle.Contains(i))
                    {


                        A = 0;
                        B = 0;
                        isExist = false;

                        // The three tests are independent, so if k filled more than one corner,
                        // the last match sets A and B.
                        if (k == t[i])
                        {
                            A = t[i + 1];
                            B = t[i + 2];
                            isExist = true;
                        }

                        if (k == t[i + 1])
                        {
                            A = t[i];
                            B = t[i + 2];
                            isExist = true;
                        }

                        if (k == t[i + 2])
                        {
                            A = t[i];
                            B = t[i + 1];
                            isExist = true;
                        }

                        loop++;

                        if (isExist)
                        {

                            adjacentTriangle.Add(i);

                            // Duplicates are judged by approximate position rather than by index,
                            // so two different indexes at one spot give one entry.
                            if (!isVertexExist(adjacentV, v[A]))
                            {
                                adjacentV.Add(v[A]);
                            }

                            if (!isVertexExist(adjacentV, v[B]))
                            {
                                adjacentV.Add(v[B]);
                            }


                            isExist = false;
                        }
                    }
                }
            }
        }

        return adjacentV;
    }

    /// <summary>
    /// Follows the same walk as findAdjacentNeighbors but returns indexes; adjacentV only records
    /// positions already seen.
    /// </summary>
    public static List<int> findAdjacentNeighborIndexes(Vector3[] v, int[] t, Vector3 vertex)
    {

        List<int> adjacentI = new List<int>();

        List<Vector3> adjacentV = new List<Vector3>();

        List<int> adjacentTriangle = new List<int>();

        int loop = 0;

        for (int k = 0; k < v.Length; k++)
        {
            if ((Mathf.Approximately(vertex.x, v[k].x)) && ((Mathf.Approximately(vertex.y, v[k].y)) && (Mathf.Approximately(vertex.z, v[k].z))))
            {

                int A = 0;

                int B = 0;

                bool isExist = false;



                for (int i = 0; i < t.Length; i += 3)
                {
                    if (!adjacentTriangle.Contains(i))
                    {
                        A = 0;
                        B = 0;
                        isExist = false;

                        if (k == t[i])
                        {
                            A = t[i + 1];
                            B = t[i + 2];
                            isExist = true;
                        }

                        if (k == t[i + 1])
                        {
                            A = t[i];
                            B = t[i + 2];
                            isExist = true;
                        }

                        if (k == t[i + 2])
                        {
                            A = t[i];
                            B = t[i + 1];
                            isExist = true;
                        }

                        loop++;

                        if (isExist)
                        {

                            adjacentTriangle.Add(i);

                            if (!isVertexExist(adjacentV, v[A]))
                            {
                                adjacentV.Add(v[A]);
                                // An index is added only when its position is new, so when several
                                // indexes share a position, only the first one found is returned.
                                adjacentI.Add(A);
                            }

                            if (!isVertexExist(adjacentV, v[B]))
                            {
                                adjacentV.Add(v[B]);
                                adjacentI.Add(B);
                            }


                            isExist = false;
                        }
                    }
                }
            }
        }

        return adjacentI;
    }

    /// <summary>
    /// Linear scan using Mathf.Approximately on each axis, so every lookup grows with the number of
    /// neighbours found.
    /// </summary>
    private static bool isVertexExist(List<Vector3> adjacentV, Vector3 v)
    {

        bool isExist = false;

        foreach (Vector3 av in adjacentV)
        {
            if ((Mathf.Approximately(av.x, v.x)) && ((Mathf.Approximately(av.y, v.y)) && (Mathf.Approximately(av.z, v.z))))
            {
                isExist = true;
                break;
            }
        }


        return isExist;
    }
}
