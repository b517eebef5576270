/*
 * The inspector fields of Red_UVScroller: scroll speed per axis, the offsets gone so far, and the
 * material slot scrolled. The constructor in the other half sets the defaults.
 */
using UnityEngine;

// [Serializable] is on the other half; a partial class may carry it only once.
public partial class Red_UVScroller : MonoBehaviour {
	public float speedX;
	public float speedY;
	public float timeWentX;
	public float timeWentY;
	public int targetMaterialSlot;
}
