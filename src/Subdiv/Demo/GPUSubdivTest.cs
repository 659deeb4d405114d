using UnityEngine;

/*
 * This is a test for the usage of the GPU subdivision surface.
 * Prepare a mesh and a compute shader, and start the scene.
 */
namespace Subdiv.Demo
{
    [RequireComponent(typeof(MeshFilter))]
    public class GPUSubdivTest : MonoBehaviour
    {
        [RangeAttribute(1, 4)]
        [SerializeField] protected int details = 1;
        [SerializeField] protected ComputeShader subdivCompute;

        [SerializeField] private bool weld;

        void Start()
        {
            MeshFilter mf = GetComponent<MeshFilter>();
            Mesh mesh = mf.mesh;


            // Vertices closer than float.Epsilon are merged before subdividing. The result is
            // assigned as sharedMesh, so this filter renders the subdivided mesh.
            var mesh1 = GPUSubdivisionSurface.Subdivide(subdivCompute, SubdivisionSurface.Weld(mesh, float.Epsilon, mesh.bounds.size.x), details, weld);
            mf.sharedMesh = mesh1;
        }
    }

    struct MVertex_t
    {
        public MVertex_t(Vector3 p, Vector3 n)
        {
            position = p;
            normal = n;
        }
        Vector3 position;
        Vector3 normal;
    }
}
