/*
 * The inspector fields of Red_rotateThis: spin speed per axis in degrees per second, whether it
 * spins around its own axes, and the speed vector. The constructor in the other half sets the
 * defaults.
 */
using UnityEngine;

// [Serializable] is on the other half; a partial class may carry it only once.
public partial class Red_rotateThis : MonoBehaviour {
	public float rotationSpeedX;
	public float rotationSpeedY;
	public float rotationSpeedZ;
	public bool local;
	public Vector3 rotationVector;
}
