/*
 * In each frame where a left press begins, casts a ray from the main camera through the pointer
 * and calls OnTouch on every registered receiver whose collider it hits within 20 units. Receivers
 * add themselves, and Instance is whichever raycaster ran Awake last.
 */
using System.Collections.Generic;
using UnityEngine;

public class TouchRaycaster : MonoBehaviour
{
	public static TouchRaycaster Instance = null;

	List<TouchReceiver> targets = new List<TouchReceiver>();

	private void Awake()
	{
		Instance = this;
	}

	public void Add(TouchReceiver tr)
	{
		targets.Add(tr);
	}

	public void Remove(TouchReceiver tr)
	{
		targets.Remove(tr);
	}

	public void Clear()
	{
		targets.Clear();
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			RaycastToTargets();
		}
	}

	void RaycastToTargets()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		for(int i = 0; i < targets.Count; i++)
		{
			TouchReceiver target = targets[i];

            if (target.myCol.Raycast(ray, out hit, 20f))
            {
                target.OnTouch();
            }
        }
    }
}
