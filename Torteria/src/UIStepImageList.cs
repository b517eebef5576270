/*
 * A list of image pages: each added image becomes the next page, in the order added.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStepImageList : MonoBehaviour
{
	public List<RectTransform> pages = new List<RectTransform>();

	public void Add(RectTransform page)
	{
		pages.Add(page);
	}
}
