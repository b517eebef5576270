/*
 * Page indicator of a step image list; selectColor is the colour of the current page's mark, set
 * by the detail view's theme.
 */
using UnityEngine;

public class StepListIndicate : MonoBehaviour
{
	public Color selectColor;
}
