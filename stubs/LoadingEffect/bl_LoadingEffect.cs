// Stand-in for the loading-effect asset's indicator component (not on any registry): an ID the
// scripts look it up by and the isLoading flag they set.
using UnityEngine;

public class bl_LoadingEffect : MonoBehaviour
{
	public int ID;
	public bool isLoading;
}
