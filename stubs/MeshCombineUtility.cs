// Stands in for the legacy standard-asset helper MeshCombineUtility that CombineChildren calls.
// A plain stand-in written from that caller: Combine really merges the meshes into one.
using UnityEngine;

public class MeshCombineUtility
{
    // One mesh to merge: its sub-mesh of triangles, placed by the matrix.
    public struct MeshInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    // Vertices are moved by each matrix, normals turned by it, uvs kept and the chosen sub-mesh's
    // triangles offset, all into one mesh with one sub-mesh. Strips are not made (no drawing).
    public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
    {
        Mesh[] meshes = new Mesh[combines.Length];
        int[] subs = new int[combines.Length];
        Matrix4x4[] matrices = new Matrix4x4[combines.Length];
        for (int i = 0; i < combines.Length; i++)
        {
            meshes[i] = combines[i].mesh;
            subs[i] = combines[i].subMeshIndex;
            matrices[i] = combines[i].transform;
        }
        Mesh combined = new Mesh { name = "Combined Mesh" };
        combined.SetCombined(meshes, subs, matrices, true, true);
        return combined;
    }
}
