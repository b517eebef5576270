/*
 * Scrolls one material slot's main texture by adding frame time times each axis speed to an
 * offset, and starts the scroll again from zero on enable.
 */
using System;
using UnityEngine;

[Serializable]
public partial class Red_UVScroller : MonoBehaviour {
	public Red_UVScroller () => speedY = 0.5f;
	public virtual void Start () {
	}
	public virtual void Update () {
		// With speedY at 0.5, two seconds of frames move the Y offset by 1.
		timeWentY += Time.deltaTime * speedY;
		timeWentX += Time.deltaTime * speedX;
		this.GetComponent<Renderer>().materials[targetMaterialSlot].SetTextureOffset("_MainTex", new Vector2 (timeWentX, timeWentY));
	}
	public virtual void OnEnable () {
		this.GetComponent<Renderer>().materials[targetMaterialSlot].SetTextureOffset("_MainTex", Vector2.zero);
		timeWentX = 0;
		timeWentY = 0;
	}
	public virtual void Main () {
	}
}
