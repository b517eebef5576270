/*
 * Holds the BookSlot components that make up one row.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookRow : MonoBehaviour {

	public BookSlot[]	slots;
}
