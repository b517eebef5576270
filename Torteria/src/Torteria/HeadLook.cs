/*
 * Turns a character's head chain toward a target point after animation each frame, within
 * per-segment angle limits and with smoothing. Setup stores reference look and up directions per
 * BendingSegment and parks two marker objects on its last bone to track how that bone's axes move.
 * Each LateUpdate measures the target's horizontal and vertical angles from those axes, trims them
 * by the segment thresholds and by how far the head already points from its default, eases the
 * stored angles toward them, and spreads the rotation evenly over the chain's bones.
 * Responsiveness ramps up from zero after start; clearing IsShow eases the head back to neutral.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Torteria
{
    [Serializable]
    public class NonAffectedJoints
    {
        public Transform joint;
        public float effect;
    }

    public class HeadLook : TorteriaBehaviour
    {
        public Vector3 headLookVector = Vector3.forward;
        public Vector3 headUpVector = Vector3.up;
        public Transform rootNode;
        public Transform spineNode;
        public BendingSegment[] segments;
        public Transform headNub;
        public Vector3 target;
        public Transform targetObj;
        public float globalResponsiveness;
        /// <summary>
        /// Ramps from 0 toward 1 in LateUpdate and scales every segment's smoothing speed.
        /// </summary>
        float applyGlobalResponsiveness;
        /// <summary>
        /// Running midpoint of the head position, shared by all segments; each frame it moves
        /// halfway toward the current last bone.
        /// </summary>
        Vector3 vHeadPosAverage;
        Quaternion headOrigionRotation;
        protected bool isShow;
        
        public float GlobalResponsiveness
        {
            get { return globalResponsiveness; }
            set
            {
                if (globalResponsiveness != value)
                {
                    applyGlobalResponsiveness = 0f;
                }
                globalResponsiveness = value;
                foreach (var rSegment in segments)
                {
                    // adjustedForRespons is (responsiveness + ramp) * ramp, so it is 0 while the
                    // ramp is 0 and approaches responsiveness + 1 as the ramp nears 1; with
                    // responsiveness 5 it tends to 6.
                    rSegment.adjustedForRespons = (rSegment.responsiveness + applyGlobalResponsiveness) * applyGlobalResponsiveness;
                }
            }
        }

        public bool IsShow
        {
            get { return isShow; }
            set { isShow = value; }
        }

        void Start()
        {
            if (rootNode == null)
            {
                rootNode = transform.root;
            }

            isShow = true;
            // Runs before SetupSegment and iterates every segment, so segments must be assigned;
            // it starts every adjustedForRespons at 0.
            GlobalResponsiveness = 0f;
            SetupSegment();
        }

        public void SetupSegment()
        {
            ReSetupSegment();
        }

        protected void ReSetupSegment()
        {
            for (int si = 0; si < segments.Length; si++)
            {
                BendingSegment seg = segments[si];
                // Rotation of the first bone's parent; its inverse converts world directions into
                // that parent's space, where all reference directions are kept.
                Quaternion rootRot = seg.firstTransform.parent.rotation;
                Quaternion invRootRot = Quaternion.Inverse(rootRot);
                vHeadPosAverage = seg.firstTransform.position;

                // Find the refernce directions by unrotating the world directions of the root node
                seg.referenceDefaultLookDir = seg.referenceLookDir = invRootRot * rootNode.rotation * headLookVector.normalized;
                seg.referenceDefaultUpDir = seg.referenceUpDir = invRootRot * rootNode.rotation * headUpVector.normalized;
                // Markers one world unit above and in front of the last bone, parented to it so
                // they turn with its animation; each setup call adds another pair.
                GameObject RefUP = new GameObject("headLookRef_UP");
                RefUP.transform.parent = seg.lastTransform;
                RefUP.transform.position = seg.lastTransform.position + Vector3.up;
                seg.transformUP = RefUP.transform;
                GameObject RefLOOK = new GameObject("headLookRef_LOOK");
                RefLOOK.transform.parent = seg.lastTransform;
                RefLOOK.transform.position = seg.lastTransform.position + Vector3.forward;
                seg.transformLook = RefLOOK.transform;
                seg.angleH = 0;
                seg.angleV = 0;
                seg.dirUp = seg.referenceUpDir;
                seg.firstOriginRotation = seg.firstTransform.localRotation;
                // Counts bones from lastTransform up to firstTransform inclusive, stopping at the
                // hierarchy root; a head directly under a neck gives 2.
                seg.chainLength = 1;
                Transform parentTransform = seg.lastTransform;
                while (parentTransform != seg.firstTransform && parentTransform.root != parentTransform)
                {
                    seg.chainLength++;
                    parentTransform = parentTransform.parent;
                }
                seg.origRotations = new Quaternion[seg.chainLength];
                seg.effectBeginRot = new Quaternion[seg.chainLength];
                seg.lastRot = new Quaternion[seg.chainLength];
                parentTransform = seg.lastTransform;
                for (int l = seg.chainLength - 1; l >= 0; l--)
                {
                    seg.origRotations[l] = parentTransform.localRotation;
                    seg.effectBeginRot[l] = parentTransform.localRotation;
                    seg.lastRot[l] = parentTransform.localRotation;
                    parentTransform = parentTransform.parent;
                }
            }
        }

        public void SetMaxBlendingAngle(float h, float v)
        {
            segments[0].maxBendingAngleH = h;
            segments[0].maxBendingAngleV = v;
        }

        private void LateUpdate()
        {
            // Lerp with factor deltaTime closes a fraction of the remaining gap each frame: from 0
            // at 60 fps the ramp is about 0.017 after one frame and about 0.95 after three
            // seconds.
            applyGlobalResponsiveness = Mathf.Lerp(applyGlobalResponsiveness, 1, Time.deltaTime);

            foreach (var rSegment in segments)
            {
                rSegment.adjustedForRespons = (rSegment.responsiveness + applyGlobalResponsiveness) * applyGlobalResponsiveness;
            }

            // A paused frame skips all bone work after updating the ramp.
            if (Time.deltaTime == 0)
            {
                return;
            }
            foreach (BendingSegment segment in segments)
            {
                float angleH = 0, angleV = 0;
                Quaternion rootRot = segment.firstTransform.parent.rotation;
                Quaternion invRootRot = Quaternion.Inverse(rootRot);

                // The markers give the last bone's current look and up directions as animated this
                // frame, in the parent space.
                segment.referenceLookDir = invRootRot * ( segment.transformLook.position - segment.lastTransform.transform.position).normalized;
                segment.referenceUpDir = invRootRot * ( segment.transformUP.position - segment.lastTransform.transform.position).normalized;
                if(isShow ){
                    if(targetObj != null){
                        target = targetObj.position;
                    }
                    Vector3 targetPosition = target;
                    float infinityVal = 100f;
                    
                    float maxBendingAngleH = segment.maxBendingAngleH;
                    float maxBendingAngleV = segment.maxBendingAngleV;

                    // Averages the previous midpoint with the current bone position, halving the
                    // weight of older positions each frame.
                    vHeadPosAverage = (vHeadPosAverage + segment.lastTransform.position) *0.5f;
                    // Only the direction to the target matters; the length of 100 is removed again
                    // by the normalize below.
                    var hLookHere = (targetPosition - vHeadPosAverage).normalized * infinityVal;

                    targetPosition = vHeadPosAverage + (targetPosition - vHeadPosAverage).normalized * infinityVal;

                    Vector3 newLookDir = invRootRot * ( hLookHere).normalized;
                    // angleH is the signed turn about the up axis; angleV is the target's tilt out
                    // of the plane normal to up, measured about the right axis.
                    angleH = AngleAroundAxis(segment.referenceLookDir, newLookDir, segment.referenceUpDir);
                    Vector3 rightRefVec = Vector3.Cross(segment.referenceUpDir, newLookDir);
                    Vector3 newLookDirOnPlane = newLookDir - Vector3.Project(newLookDir, segment.referenceUpDir);
                    angleV = AngleAroundAxis(newLookDirOnPlane, newLookDir, rightRefVec);
                    float exceeding = Mathf.Max(0, Mathf.Abs(angleH) - segment.thresholdAngleDifference) * Mathf.Sign(angleH);
                    float exceedingV = Mathf.Max(0, Mathf.Abs(angleV) - segment.thresholdAngleDifference) * Mathf.Sign(angleV);
                    // Takes the larger of the scaled excess over the threshold and the shortfall
                    // behind maxAngleDifference: angleH 50, threshold 10, maxAngleDifference 30
                    // and bendingMultiplier 1 give max(40, 20) = 40. A negative multiplier turns
                    // the other way.
                    angleH = Mathf.Max(Mathf.Abs(exceeding) * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(angleH) - segment.maxAngleDifference) * Mathf.Sign(angleH) * Mathf.Sign(segment.bendingMultiplier);
                    angleV = Mathf.Max(Mathf.Abs(exceedingV) * Mathf.Abs(segment.bendingMultiplier), Mathf.Abs(angleV) - segment.maxAngleDifference) * Mathf.Sign(angleV) * Mathf.Sign(segment.bendingMultiplier);
                    float realAngle = angleH;

                    angleH = Mathf.Clamp(angleH, -maxBendingAngleH, maxBendingAngleH);
                    angleV = Mathf.Clamp(angleV, -maxBendingAngleV, maxBendingAngleV);

                    float vAngle = 0;
                    float hAngle = 0;

                    // Where the head nub currently points from the head midpoint, compared with
                    // the default reference directions to find how much turning room is left.
                    Vector3 newLookDirStatic = ( (headNub.transform.position - vHeadPosAverage)).normalized;
                    Vector3 newLookDirStaticLocal = invRootRot * ( newLookDirStatic);

                    hAngle = AngleAroundAxis(segment.referenceDefaultLookDir, newLookDirStaticLocal, segment.referenceDefaultUpDir);
                    Vector3 rightRefVecStatic = Vector3.Cross(segment.referenceDefaultUpDir, newLookDirStaticLocal);
                    Vector3 newLookDirOnPlaneStatic = newLookDirStaticLocal - Vector3.Project(newLookDirStaticLocal, segment.referenceDefaultUpDir);
                    vAngle = AngleAroundAxis(newLookDirOnPlaneStatic, newLookDirStaticLocal, rightRefVecStatic);
                    // Horizontal room shrinks by the head's present horizontal angle; a negative
                    // vertical angle widens the lower limit and a positive one narrows the upper
                    // limit (maxBendingAngleV_UP). All three floor at 0.
                    float maxBendingAngleHStatic = segment.maxBendingAngleH - Mathf.Abs(hAngle);
                    float maxBendingAngleVStatic = segment.maxBendingAngleV;
                    float maxBendingAngleVStaticUp = segment.maxBendingAngleV_UP;
                    if (vAngle < 0) {
                        maxBendingAngleVStatic -= vAngle;
                    }else {
                        maxBendingAngleVStaticUp -= vAngle;
                    }
                    if (maxBendingAngleHStatic < 0) maxBendingAngleHStatic = 0;
                    if (maxBendingAngleVStatic < 0) maxBendingAngleVStatic = 0;
                    if (maxBendingAngleVStaticUp < 0) maxBendingAngleVStaticUp = 0;

                    angleH = Mathf.Clamp(angleH, -maxBendingAngleHStatic, maxBendingAngleHStatic);
                    angleV = Mathf.Clamp(angleV, -maxBendingAngleVStatic, maxBendingAngleVStaticUp);

                    // Also limits the combined turn to a circle of radius maxBendingAngleHStatic:
                    // angles (30, 40) against a limit of 25 have length 50 and scale to (15, 20).
                    if (new Vector2(angleH, angleV).magnitude >= maxBendingAngleHStatic) {
                        Vector2 clampVec = new Vector2(angleH, angleV).normalized * maxBendingAngleHStatic;
                        angleH = clampVec.x;
                        angleV = clampVec.y;
                    }


                    // With no target angle and the segment already at rest, this segment is skipped
                    // and the next one still runs.
                    if (angleH == 0 && angleV == 0 && Mathf.Abs(segment.angleH) < 0.001f && Mathf.Abs(segment.angleV) < 0.001f)
                    {
                        continue;
                    }

                    // Abs(x) / x gives the sign, or NaN for 0, which compares unequal to anything;
                    // when the side flips, or either angle is 0, while the raw target is more than
                    // 160 degrees off, the previous horizontal angle is kept.
                    if ((Mathf.Abs(segment.angleH) / (segment.angleH)) != (Mathf.Abs(angleH) / (angleH)) &&
                        Mathf.Abs(realAngle) > 160f)
                    {
                        angleH = segment.angleH;
                    }

                    // A settled segment jumps straight to a target that moved less than 5 degrees
                    // on both axes.
                    if (segment.locking && Mathf.Abs(segment.angleH - angleH) < 5f && Mathf.Abs(segment.angleV - angleV) < 5f)
                    {
                        segment.angleH = angleH;
                        segment.angleV = angleV;
                    }
                }

                // Closes deltaTime * adjustedForRespons of the gap each frame: with 6 at 60 fps,
                // 10% per frame. When IsShow is false the goals stay 0, so the head eases back.
                segment.angleH = Mathf.Lerp(segment.angleH, angleH, Time.deltaTime * segment.adjustedForRespons);
                segment.angleV = Mathf.Lerp(segment.angleV, angleV, Time.deltaTime * segment.adjustedForRespons);

                // Settled once both angles are within 0.01 degrees of the goal, which enables the
                // 5-degree jump next frame.
                if (Mathf.Abs(segment.angleH - angleH) < 0.01f && Mathf.Abs(segment.angleV - angleV) < 0.01f)
                {
                    segment.locking = true;
                }
                else
                {
                    segment.locking = false;
                }

                Vector3 rightRef = Vector3.Cross(segment.referenceUpDir, segment.referenceLookDir);
                Vector3 newLook = Quaternion.AngleAxis(segment.angleH, segment.referenceUpDir) * Quaternion.AngleAxis(segment.angleV, rightRef) * segment.referenceLookDir;
                Vector3 newUp = segment.referenceUpDir;
                Vector3.OrthoNormalize(ref newLook, ref newUp);

                // Up is blended from the reference each frame at rate deltaTime * 5, then
                // OrthoNormalize makes it perpendicular to the look.
                segment.dirUp = Vector3.Slerp(segment.referenceUpDir, newUp, Time.deltaTime * 5);

                Vector3 outLook = newLook;
                Vector3.OrthoNormalize(ref outLook, ref segment.dirUp);

                // World-space rotation carrying the reference look/up frame onto the new one, both
                // expressed through the parent rotation.
                Quaternion newRot = rootRot * Quaternion.LookRotation(outLook, segment.dirUp) * Quaternion.Inverse(rootRot * Quaternion.LookRotation(segment.referenceLookDir, segment.referenceUpDir));

                // Each bone gets an equal share; because turning a parent also carries its
                // children, the last bone ends with the full turn: with 2 bones and 40 degrees,
                // the neck turns 20 and the head 40.
                Quaternion rot = Quaternion.Slerp(Quaternion.identity, newRot, 1f / segment.chainLength);
                Transform parentTransform = segment.lastTransform;
                for (int l = 0; l < segment.chainLength; l++)
                {
                    parentTransform.rotation = rot * parentTransform.rotation;
                    parentTransform = parentTransform.parent;
                }
            }
        }

        /// <summary>
        /// Signed angle from dirA to dirB seen around axis, in -180..180, after dropping each
        /// vector's component along the axis; forward to right around up gives +90 in Unity's
        /// left-handed space.
        /// </summary>
        public static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
        {
            dirA = dirA - Vector3.Project(dirA, axis);
            dirB = dirB - Vector3.Project(dirB, axis);

            float angle = Vector3.Angle(dirA, dirB);
            return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
        }
    }
}
