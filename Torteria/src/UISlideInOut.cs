/*
 * Slides a RectTransform's anchored position between two points: SlideIn from begin to end,
 * SlideOut from end back to begin, each over slideTime seconds, landing exactly on the goal.
 */
using UnityEngine;

public class UISlideInOut : MonoBehaviour
{
	public Vector2 begin;
	public Vector2 end;
	public float slideTime = 0.3f;

	RectTransform rt;
	Vector2 from;
	Vector2 to;
	float elapsed;
	bool isSliding = false;

	public void SlideIn()
	{
		StartSlide(begin, end);
	}

	public void SlideOut()
	{
		StartSlide(end, begin);
	}

	void StartSlide(Vector2 start, Vector2 goal)
	{
		rt = GetComponent<RectTransform>();
		from = start;
		to = goal;
		elapsed = 0;
		isSliding = true;
		rt.anchoredPosition = from;
	}

	void Update()
	{
		if (!isSliding)
			return;

		elapsed += Time.deltaTime;
		if (elapsed >= slideTime)
		{
			rt.anchoredPosition = to;
			isSliding = false;
			return;
		}

		rt.anchoredPosition = Vector2.Lerp(from, to, elapsed / slideTime);
	}
}
