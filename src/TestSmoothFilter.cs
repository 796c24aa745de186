/*
 * On start, swaps the child skinned mesh for a copy and runs six HC smoothing passes on it. Each
 * pass uses the original vertices as sv and the previous result as pv, with alpha 0 and beta 0.5.
 */
using UnityEngine;

public class TestSmoothFilter : MonoBehaviour
{

	private Mesh sourceMesh;
	private Mesh workingMesh;

	// Use this for initialization
	void Start ()
	{
		SkinnedMeshRenderer skinnedMeshRenderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer> ();

		this.sourceMesh = skinnedMeshRenderer.sharedMesh;

		this.workingMesh = CloneMesh(this.sourceMesh);

		// Assigning the copy first means the smoothing writes go to it, not to the mesh asset the
		// renderer started with.
		skinnedMeshRenderer.sharedMesh = this.workingMesh;
//start smoothing

		for (int i = 0, n = 6; i < n; i++) {

			this.workingMesh.vertices = SmoothFilter.hcFilter(this.sourceMesh.vertices, this.workingMesh.vertices, this.workingMesh.triangles, 0, 0.5f);

		}


	}

	/*
	 * Take a mesh and return a copy of it.
	 */
	private static Mesh CloneMesh (Mesh mesh)
	{
		// Vertices are assigned before triangles, because the triangle indexes must refer to
		// vertices already present in the mesh.
		return new Mesh{ vertices = mesh.vertices, normals = mesh.normals, tangents = mesh.tangents, triangles = mesh.triangles, uv = mesh.uv, uv1 = mesh.uv1, uv2 = mesh.uv2, bindposes = mesh.bindposes, boneWeights = mesh.boneWeights, bounds = mesh.bounds, colors = mesh.colors, name = mesh.name };
	}
}
