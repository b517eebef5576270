/*
 * Marks an AR map flag with the id of the place it stands for, read when the flag is tapped.
 */
using UnityEngine;

public class PlaceID : MonoBehaviour
{
	public int id;
}
