/*
 * Every three to five seconds, or as soon as the current clip stops, cross-fades the object's
 * Animation component to one of three clips picked at random.
 */
using UnityEngine;

public class AniRandom : MonoBehaviour {

	private float coolTime;
	private Animation ani;
	private AnimationClip[] clips;
	// Use this for initialization
	void Start () {
		coolTime = Time.time + Random.Range(3.0f, 5.0f);
		ani = this.GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
		if (coolTime > Time.time && ani.isPlaying)
			return;

		string aniName = string.Empty;
		// Integer Random.Range excludes its upper bound, so this yields 0, 1 or 2.
		switch (Random.Range (0, 3)) {
		case 0:
			aniName = "B_idle";
			break;
		case 1:
			aniName = "B_cry";
			break;
		case 2:
			aniName = "B_paw";
			break;
		}

		ani.CrossFade (aniName, 0.25f);

		coolTime = Time.time + Random.Range(3.0f, 5.0f);
	}
}
