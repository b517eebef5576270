/*
 * Spins the object each frame at per-axis speeds in degrees per second, around its own axes when
 * local is true, otherwise around world axes.
 */
using System;
using UnityEngine;

[Serializable]
public partial class Red_rotateThis : MonoBehaviour {
	public Red_rotateThis () {
		rotationSpeedX = 90;
		local = true;
		rotationVector = new Vector3 (rotationSpeedX, rotationSpeedY, rotationSpeedZ);
	}
	public virtual void Update () {
		// At 60 fps with a speed of 90, each frame turns 1.5 degrees.
		if (local) this.transform.Rotate (new Vector3 (rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime);
		if (!local) this.transform.Rotate (new Vector3 (rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime, Space.World);
	}
	public virtual void Main () {
	}
}
