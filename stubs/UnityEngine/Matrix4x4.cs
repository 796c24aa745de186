// Stand-in for UnityEngine.Matrix4x4 (Unity 4.6): the 4x4 matrix value held by Mesh.bindposes.
namespace UnityEngine {
    public struct Matrix4x4 {
    }
}
