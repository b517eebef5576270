/*
 * Each frame copies the target's world rotation onto this transform, when a target is set.
 */
using UnityEngine;

namespace Torteria
{
    public class ImitateRotation : TorteriaBehaviour
    {
        public Transform target;

        void Update()
        {
            if (target)
            {
                transform.rotation = target.rotation;
            }
        }
    }
}
