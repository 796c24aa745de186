/*
 * Computes per-vertex tangents for the attached mesh from its positions, normals and UVs, then
 * writes them back to the shared mesh. The change therefore reaches every object that uses that
 * mesh. Start and FixedUpdate both try, and the generated flag limits this to one run per
 * component instance, in edit mode as well. Each triangle adds its u and v surface directions to
 * its three vertices. Each vertex's sum is then made perpendicular to its normal, with the sign
 * kept in w.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TALTADORTangents : MonoBehaviour {

    bool generated = false;

	void Start () {
        if (!generated)
        {
            TangentSolver(GetComponent<MeshFilter>().sharedMesh);
            generated = true;
        }
	}

    void FixedUpdate()
    {
        if(!generated)
        {
            TangentSolver(GetComponent<MeshFilter>().sharedMesh);
            generated = true;
        }
    }

    static void TangentSolver(Mesh theMesh)
    {
        int vertexCount = theMesh.vertexCount;
        Vector3[] vertices = theMesh.vertices;
        Vector3[] normals = theMesh.normals;
        Vector2[] texcoords = theMesh.uv;
        int[] triangles = theMesh.triangles;
        // For each triangle, the edge vectors are written in terms of the UV differences to find
        // the directions of increasing u (sDir) and v (tDir). These are added to all three
        // vertices, so a vertex shared by several triangles sums their directions.
        int triangleCount = triangles.Length / 3;
        Vector4[] tangents = new Vector4[vertexCount];
        Vector3[] tan1 = new Vector3[vertexCount];
        Vector3[] tan2 = new Vector3[vertexCount];
        int tri = 0;
        for (int i = 0; i < (triangleCount); i++)
        {
            int i1 = triangles[tri];
            int i2 = triangles[tri + 1];
            int i3 = triangles[tri + 2];
 
            Vector3 v1 = vertices[i1];
            Vector3 v2 = vertices[i2];
            Vector3 v3 = vertices[i3];
 
            Vector2 w1 = texcoords[i1];
            Vector2 w2 = texcoords[i2];
            Vector2 w3 = texcoords[i3];
 
            float x1 = v2.x - v1.x;
            float x2 = v3.x - v1.x;
            float y1 = v2.y - v1.y;
            float y2 = v3.y - v1.y;
            float z1 = v2.z - v1.z;
            float z2 = v3.z - v1.z;

            float s1 = w2.x - w1.x;
            float s2 = w3.x - w1.x;
            float t1 = w2.y - w1.y;
            float t2 = w3.y - w1.y;
            // r is the inverse determinant of the two UV edge vectors.
            float r = 1.0f / (s1 * t2 - s2 * t1);
 
            Vector3 sDir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r,(t2 * z1 - t1 * z2) * r);
            Vector3 tDir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r,(s1 * z2 - s2 * z1) * r);
 
            tan1[i1] += sDir;
            tan1[i2] += sDir;
            tan1[i3] += sDir;
 
            tan2[i1] += tDir;
            tan2[i2] += tDir;
            tan2[i3] += tDir;
 
            tri += 3;
        }
 
        for (int i = 0; i < (vertexCount); i++)
        {

            Vector3 n = normals[i];
            Vector3 t = tan1[i];
            // OrthoNormalize normalizes n, then removes from t its part along n and normalizes t.
            Vector3.OrthoNormalize(ref n, ref t);
            tangents[i].x = t.x;
            tangents[i].y = t.y;
            tangents[i].z = t.z;
            // w is -1 when the cross product of the normal and tangent points against the summed v
            // direction, as it does on mirrored UVs, and 1 otherwise.
            tangents[i].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[i]) < 0.0f) ? -1.0f : 1.0f;
        }
        theMesh.tangents = tangents;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
