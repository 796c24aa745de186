using UnityEngine;
using System.Collections.Generic;

public class SmoothFilter : MonoBehaviour
{

    /*
     * Laplacian filter.
     * sv - source vertices
     * t - triangles' array
     * Return: new, smoothed vertices array.
     */
    public static Vector3[] laplacianFilter(Vector3[] sv, int[] t)
    {

        // A vertex used by no triangle keeps the default zero vector, not its source position.
        Vector3[] nav = new Vector3[sv.Length];

        List<Vector3> adjacentV = new List<Vector3>();

        float xsum = 0;

        float ysum = 0;

        float zsum = 0;

        //loop the vertices

        for (int k = 0; k < sv.Length; k++)
        {

            // Each vertex becomes the plain mean of its distinct neighbour positions. For example,
            // neighbours (0,0,0), (2,0,0) and (0,2,0) give (2/3, 2/3, 0).
            adjacentV = MeshUtils.findAdjacentNeighbors(sv, t, sv[k]);

            if (adjacentV.Count != 0)
            {

                xsum = 0;

                ysum = 0;

                zsum = 0;

                for (int i = 0; i < adjacentV.Count; i++)
                {
                    //sum up all the adjacent vertices' axis

                    xsum += adjacentV[i].x;

                    ysum += adjacentV[i].y;

                    zsum += adjacentV[i].z;

                }



                //assign back to the new mesh

                nav[k].x = xsum / adjacentV.Count;

                nav[k].y = ysum / adjacentV.Count;

                nav[k].z = zsum / adjacentV.Count;

            }

        }



        return nav;

    }

    /*
     * HC Laplacian Filter.
     * sv - Source vertices.
     * pv - Previous vertices. 
     * t - mesh's triangles.
     * alpha, beta - parameter used in filter.
     * Return the smoothed vertices.
     */
    public static Vector3[] hcFilter(Vector3[] sv, Vector3[] pv, int[] t, float alpha, float beta)
    {
        Vector3[] bi = new Vector3[sv.Length];

        //first do a laplacian smooth

        Vector3[] xyz = new Vector3[sv.Length];

        xyz = laplacianFilter(pv, t);

        //caculate bi
        for (int i = 0; i < xyz.Length; i++)
        {
            bi[i].x = xyz[i].x - (alpha * sv[i].x + (1f - alpha) * pv[i].x);

            bi[i].y = xyz[i].y - (alpha * sv[i].y + (1f - alpha) * pv[i].y);

            bi[i].z = xyz[i].z - (alpha * sv[i].z + (1f - alpha) * pv[i].z);
        }

        //caculate ci

        List<int> triangleIndexList = new List<int>();

        float xb = 0f;

        float yb = 0f;

        float zb = 0f;

        // Each vertex is pulled back by beta times its own offset plus (1 - beta) times the mean
        // offset of its neighbours. With no neighbours Count is 0, and the result is NaN.
        for (int i = 0; i < bi.Length; i++)
        {

            triangleIndexList.Clear();

            // Indexes come from the source vertices; they share the triangles of the previous
            // vertices, so bi is averaged over the same neighbourhood that the Laplacian step used.
            triangleIndexList = MeshUtils.findAdjacentNeighborIndexes(sv, t, sv[i]);

            xb = 0f;

            yb = 0f;

            zb = 0f;

            for (int j = 0; j < triangleIndexList.Count; j++)
            {
                xb += bi[triangleIndexList[j]].x;

                yb += bi[triangleIndexList[j]].y;

                zb += bi[triangleIndexList[j]].z;
            }

            //update vertex
            xyz[i].x -= beta * bi[i].x + (1f - beta) / triangleIndexList.Count * xb;

            xyz[i].y -= beta * bi[i].y + (1f - beta) / triangleIndexList.Count * yb;

            xyz[i].z -= beta * bi[i].z + (1f - beta) / triangleIndexList.Count * zb;
        }

        return xyz;
    }
}
