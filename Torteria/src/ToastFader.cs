/*
 * Fades a toast's child images, texts and button normal colours in and out by hand. FadeIn turns
 * the children on, stores each element's own alpha and sets it to zero. ProcessFade then runs each
 * frame, moving every alpha toward its target until none is still changing. When a fade-out
 * finishes, the stored alphas are put back and the children are turned off, so the next FadeIn
 * starts from the real colours.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Torteria;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class ToastFader : MonoBehaviour {
	public static ToastFader Instance = null;

	public enum FadeState {
		NONE,
		FADEOUT,
		FADEIN,
		SHOW
	}
	/// <summary>
	/// NONE means hidden and idle, SHOW means fully shown; ProcessFade does nothing in either
	/// state.
	/// </summary>
	public FadeState fadeState;
	public bool isShow;

	Image[] images;
	Text[] texts;
	Button[] buttons;

	/// <summary>
	/// The original alpha of each element, saved by FadeIn; it is the target of a fade-in and is
	/// restored after a fade-out.
	/// </summary>
	float[] imageAlphas;
	float[] textAlphas;
	float[] buttonAlphas;

	float SLIDE_SHOW_SPEED = 2.0f;
	float SLIDE_HIDE_SPEED = 2.0f;

	float startFadeTime;
	
	Transform[] childs;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Children are cached once here, so children added later are never shown or hidden.
	/// </summary>
	void Start () {
		childs = new Transform[transform.childCount];
		for(int i = 0; i < transform.childCount; i++) {
			childs[i] = transform.GetChild(i);
		}
		HideChild();
	}
	void Update () {
		ProcessFade();
	}

	void HideChild() {
		for(int i = 0; i < childs.Length; i++) {
			childs[i].gameObject.SetActive(false);
		}
	}
	void ShowChild() {
		for(int i = 0; i < childs.Length; i++) {
			childs[i].gameObject.SetActive(true);
		}
	}


	/// <summary>
	/// FadeOut starts from whatever alpha each element has now, so it can cut into a fade-in
	/// partway.
	/// </summary>
	public void FadeOut() {
		Debug.Log("FadeOut");
		fadeState = FadeState.FADEOUT;
		startFadeTime = Time.time;
		isShow = false;
	}
	public void FadeIn() {
		// Ignored while fading in or already shown, so repeated toasts don't restart the fade.
		if(fadeState == FadeState.FADEIN || isShow) return;

		// Restores the saved alphas before they are captured again; otherwise a half-faded alpha
		// would become the new target.
		if(fadeState == FadeState.FADEOUT) {
			RestoreFadeAlpha();
		}

		ShowChild();

		fadeState = FadeState.FADEIN;
		startFadeTime = Time.time;
		// The element lists are gathered again on each FadeIn, so the saved alpha arrays always
		// match them index for index.
		images = Util.GetComponentsInMyNodes<Image>(transform);
		if(images != null && images.Length > 0) {
			imageAlphas = new float[images.Length];
			for(int i = 0; i < imageAlphas.Length; i++) {
				Color a = images[i].color;
				imageAlphas[i] = a.a;
				a.a = 0;
				images[i].color = a;
			}
		}
		texts = Util.GetComponentsInMyNodes<Text>(transform);
		if(texts != null && texts.Length > 0) {
			textAlphas = new float[texts.Length];
			for(int i = 0; i < textAlphas.Length; i++) {
				Color a = texts[i].color;
				textAlphas[i] = a.a;
				a.a = 0;
				texts[i].color = a;
			}
		}
		buttons = Util.GetComponentsInMyNodes<Button>(transform);
		if(buttons != null && buttons.Length > 0) {
			buttonAlphas= new float[buttons.Length];
			for(int i = 0; i < buttonAlphas.Length; i++) {
				// Buttons with no image keep their colours and no saved alpha; the fade loops skip
				// them too.
				if(buttons[i].image) {
					ColorBlock cb = buttons[i].colors;
					Color a = cb.normalColor;
					buttonAlphas[i] = a.a;
					a.a = 0;
					cb.normalColor = a;
					buttons[i].colors = cb;
				}
			}
		}
	}		

	void ProcessFade() {
		if(fadeState == FadeState.NONE || fadeState == FadeState.SHOW) return;

		bool goingOn = false;
		for(int i = 0; images != null && i < images.Length; i++) {
			Color a = images[i].color;
			if(fadeState == FadeState.FADEOUT) {
				// The alpha changes by 2 per second, so a full 0 to 1 fade takes about half a
				// second.
				a.a -= Time.deltaTime * SLIDE_HIDE_SPEED;
				if(a.a > 0) {
					goingOn = true;
				} else {
					a.a = 0;
				}
			} else if(fadeState == FadeState.FADEIN) {
				a.a += Time.deltaTime * SLIDE_SHOW_SPEED;
				if(a.a < imageAlphas[i]) {
					goingOn = true;
				} else {
					a.a = imageAlphas[i];
				}
			}
			images[i].color = a;
		}
		for(int i = 0; texts != null && i < texts.Length; i++) {
			Color a = texts[i].color;
			if(fadeState == FadeState.FADEOUT) {
				a.a -= Time.deltaTime * SLIDE_HIDE_SPEED;
				if(a.a > 0) {
					goingOn = true;
				} else {
					a.a = 0;
				}
			} else if(fadeState == FadeState.FADEIN) {
				a.a += Time.deltaTime * SLIDE_SHOW_SPEED;
				if(a.a < textAlphas[i]) {
					goingOn = true;
				} else {
					a.a = textAlphas[i];
				}
			}
			texts[i].color = a;
		}

		for(int i = 0; buttons != null && i < buttons.Length; i++) {
			if(buttons[i].image == null) continue;
			ColorBlock cb = buttons[i].colors;
			Color a = cb.normalColor;
			if(fadeState == FadeState.FADEOUT) {
				a.a -= Time.deltaTime * SLIDE_HIDE_SPEED;
				if(a.a > 0) {
					goingOn = true;
				} else {
					a.a = 0;
				}
			} else if(fadeState == FadeState.FADEIN) {
				a.a += Time.deltaTime * SLIDE_SHOW_SPEED;
				if(a.a < buttonAlphas[i]) {
					goingOn = true;
				} else {
					a.a = buttonAlphas[i];
				}
			}
			cb.normalColor = a;
			buttons[i].colors = cb;
		}

		// The fade ends only when no image, text or button moved this frame. With no elements,
		// this happens on the first frame.
		if(!goingOn) {
			if(fadeState == FadeState.FADEOUT) {
				RestoreFadeAlpha();
				HideChild();
				Debug.Log("FadeNone");
				isShow = false;
				fadeState = FadeState.NONE;
			} else {
				isShow = true;
				Debug.Log("SHOW");
				fadeState = FadeState.SHOW;
			}
		}
	}

	/// <summary>
	/// Writes back the saved alphas. The alpha arrays are null until the first FadeIn, so a call
	/// before that does nothing.
	/// </summary>
	void RestoreFadeAlpha() {
		for(int i = 0; imageAlphas != null && i < imageAlphas.Length; i++) {
			Color a = images[i].color;
			a.a = imageAlphas[i];
			images[i].color = a;
		}
		for(int i = 0; textAlphas != null && i < textAlphas.Length; i++) {
			Color a = texts[i].color;
			a.a = textAlphas[i];
			texts[i].color = a;
		}
		for(int i = 0; buttonAlphas != null && i < buttonAlphas.Length; i++) {
			if(buttons[i].image == null) continue;
			Color n = buttons[i].colors.normalColor;
			n.a = buttonAlphas[i];
			ColorBlock cb = buttons[i].colors;
			cb.normalColor = n;
			buttons[i].colors = cb;
		}
	}
}
