/*
 * Animates the alpha of imgFader. FadeIn lowers it from 1 to 0 over fadeTime and then lets clicks
 * through. FadeOut raises it to 1 and leaves raycastTarget on, so input stays blocked. Extra
 * instances destroy themselves in Awake.
 */
using Torteria;
using UnityEngine;
using UnityEngine.UI;

public class UIFader : Singleton<UIFader>
{
	public Image imgFader;
	enum FaderState
	{
		NONE,
		FADEIN,
		FADEOUT,
	}

	float fadeTime;
	float curTime;
	FaderState curState;

	protected override void Awake()
	{
		base.Awake();

		if(instance_ != this)
		{
			Destroy(gameObject);
			return;
		}
	}

	void Update()
	{
		if(!imgFader)
		{
			return;
		}

		switch(curState)
		{
			case FaderState.NONE:
				break;

			case FaderState.FADEIN:
				Color c = imgFader.color;
				// curTime grows only after the lerp, so the first frame uses t = 0. Mathf.Lerp
				// clamps t, so with fadeTime 2 the alpha is 0.5 at 1 s and exactly 0 from 2 s
				// onward.
				c.a = Mathf.Lerp(1.0f, 0.0f, curTime / fadeTime);
				imgFader.color = c;

				if(c.a <= 0)
				{
					curState = FaderState.NONE;
					imgFader.raycastTarget = false;
				}
				break;

			case FaderState.FADEOUT:
				c = imgFader.color;
				c.a = Mathf.Lerp(0.0f, 1.0f, curTime / fadeTime);
				imgFader.color = c;

				if(c.a >= 1)
				{
					curState = FaderState.NONE;
				}
				break;
		}

		curTime += Time.deltaTime;
	}

	public void FadeIn(float fadeTime)
	{
		curState = FaderState.FADEIN;
		this.fadeTime = fadeTime;
		imgFader.raycastTarget = true;
		curTime = 0;
	}

	public void FadeOut(float fadeTime)
	{
		curState = FaderState.FADEOUT;
		this.fadeTime = fadeTime;
		imgFader.raycastTarget = true;
		curTime = 0;
	}
}
