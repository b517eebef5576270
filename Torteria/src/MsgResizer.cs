/*
 * Sizes a chat bubble to fit its text and shifts its pivot so the bubble sits against the left or
 * right side. Update calls Resize whenever the cooldown has passed, and Resize pushes the cooldown
 * half a second ahead, so it runs about twice a second.
 */
using Torteria;
using UnityEngine;
using UnityEngine.UI;

public class MsgResizer : MonoBehaviour {
	public enum Direction {
		LEFT,
		RIGHT
	}
	public Direction dir;

	public RectTransform pivot;
	public Text myText;
	RectTransform rt;
	VerticalLayoutGroup layGroup;

	public Vector2 margin = new Vector2(25, 15);
	public Vector2 min = new Vector2(250, 106);
	public Vector2 max = new Vector2(290, 50);
	public Vector2 adjust = new Vector2(0, 0);
	public int lineFeedCount = 26;

	string lastTx;

	float coolTime;

	void Start () {
		rt = GetComponent<RectTransform>();
		layGroup = GetComponentInParent<VerticalLayoutGroup>();

		lastTx = string.Empty;
	}

	/// <summary>
	/// The size work is skipped when the text equals lastTx. Each axis is the preferred text size
	/// plus margin, raised to min and then capped at max: a preferred width of 200 gives 225, which
	/// is raised to 250 and stays under the 290 cap.
	/// </summary>
	public void Resize() {
		if (lastTx != myText.text) {
			TextGenerator textGenerator = new TextGenerator();
			TextGenerationSettings generationSettings = myText.GetGenerationSettings(rt.rect.size);
			float width = Mathf.Max(myText.preferredWidth + margin.x, min.x);
			float height = Mathf.Max(myText.preferredHeight + margin.y, min.y);
			rt.sizeDelta = new Vector2(Mathf.Min(width, max.x), Mathf.Min(height, max.y));

			if (dir == Direction.LEFT) {
				// Lines up the bubble's edge with the max-width column: with max.x 290 and a width
				// of 250, x = -(145 - 125) = -20, and RIGHT gives +20.
				pivot.anchoredPosition = Util.SetVectorX(pivot.anchoredPosition, -(max.x * 0.5f - (rt.sizeDelta.x + adjust.x) * 0.5f));
				pivot.sizeDelta = Util.SetVectorX(pivot.sizeDelta, 0);
			} else if (dir == Direction.RIGHT) {
				pivot.anchoredPosition = Util.SetVectorX(pivot.anchoredPosition, (max.x * 0.5f - (rt.sizeDelta.x + adjust.x) * 0.5f));
				pivot.sizeDelta = Util.SetVectorX(pivot.sizeDelta, 0);
			}
			// Switching the flag off and back on makes the parent layout group rebuild around the
			// new size.
			layGroup.childForceExpandHeight = false;
			layGroup.childForceExpandHeight = true;
		}
		coolTime = Time.time + 0.5f;
	}
	void Update () {
		if (coolTime < Time.time) {
			Resize();
		}
	}
}
