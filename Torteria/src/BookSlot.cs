/*
 * References one slot's character image and its number label.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookSlot : MonoBehaviour {

	public Image		charImg;

	public Text		slotNum;
}
