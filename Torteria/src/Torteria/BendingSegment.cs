/*
 * One bending chain for HeadLook, from firstTransform (e.g. the neck) down to lastTransform (the
 * head): the limits and smoothing set in the inspector, and the reference directions, angles and
 * bone rotations HeadLook keeps for it at run time.
 */
using System;
using UnityEngine;

namespace Torteria
{
	[Serializable]
	public class BendingSegment
	{
		public Transform firstTransform;
		public Transform lastTransform;
		public float thresholdAngleDifference = 0;
		public float bendingMultiplier = 0.6f;
		public float maxAngleDifference = 30;
		public float maxBendingAngleH = 80;
		public float maxBendingAngleV = 40;
		public float maxBendingAngleV_UP = 40;
		public float responsiveness = 5;

		// Run-time state, filled by HeadLook.
		public float adjustedForRespons;
		public float angleH;
		public float angleV;
		public Vector3 dirUp;
		public Vector3 referenceLookDir;
		public Vector3 referenceUpDir;
		public Vector3 referenceDefaultLookDir;
		public Vector3 referenceDefaultUpDir;
		public Transform transformUP;
		public Transform transformLook;
		public int chainLength;
		public Quaternion[] origRotations;
		public Quaternion[] effectBeginRot;
		public Quaternion[] lastRot;
		public Quaternion firstOriginRotation;
		public bool locking;
	}
}
