/*
 * Replaces the mesh's bounds at start with a cube meshBoundsSize units wide, so view-frustum
 * culling hides it far less often.
 */
using UnityEngine;

namespace Torteria
{
    public class IgnoreFrustumCulling : TorteriaBehaviour
    {
        public Vector3 adjustCenter = Vector3.zero;
        public float meshBoundsSize = 500;

        void Start()
        {
            var mesh = GetComponent<MeshFilter>().mesh;
            mesh.bounds = new Bounds(adjustCenter, Vector3.one * meshBoundsSize);
        }
    }
}
