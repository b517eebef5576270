/*
 * Fades a panel's children in, keeps them shown for about six seconds, then fades them out and
 * deactivates them. FadeIn activates the children and records each Image, Text and Button
 * normal-colour alpha as its target, then zeroes it. ProcessFade runs every frame from Update and
 * moves each alpha toward its target or toward zero, switching state once nothing is still moving.
 * After a fade-out the saved alphas are written back, so the next FadeIn reads real targets rather
 * than zeros.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToastFader2: MonoBehaviour {

	/// <summary>
	/// These are alpha units per second, so fading from 1 to 0 takes half a second.
	/// </summary>
	private float SLIDE_SHOW_SPEED = 2.0f;
	private float SLIDE_HIDE_SPEED = 2.0f;

	public static ToastFader2 Instance = null;

	public enum FadeState : int {
		NONE = 0,
		FADEOUT = 1,
		FADEIN = 2,
		SHOW = 3
	}
	public FadeState fadeState;
	public bool isShow;

	private Image[] images;
	private Text[] texts;
	private Button[] buttons;

	private float[] imageAlphas;
	private float[] textAlphas;
	private float[] buttonAlphas;

	private float startFadeTime;
	/// <summary>
	/// Set when FadeIn starts, so the six-second display time counted in Update includes the
	/// fade-in itself.
	/// </summary>
	private float isShowTime;

	private Transform[] childs;

	void Awake() {
	  Instance = this;
	}

	void Start () 
	{
		// Children are cached only once, here, so children added later are never shown or hidden
		// by this component.
		childs = new Transform[transform.childCount];
		for (int i = 0; i < transform.childCount; i++)
		{
			childs[i] = transform.GetChild (i);
		}
		HideChild ();
	}
	
	void Update () 
	{
		ProcessFade ();

		if (fadeState == FadeState.SHOW && Time.time - isShowTime > 6.0f ) {
			FadeOut ();
		}
	}

	void HideChild()
	{
		for (int i = 0; i < childs.Length; i++)
		{
			childs[i].gameObject.SetActive(false);
		}
	}

	void ShowChild()
	{
		for (int i = 0; i < childs.Length; i++)
		{
			childs[i].gameObject.SetActive(true);
		}
	}
	public void FadeOut() {
		Debug.Log ("FadeOut");
		fadeState = FadeState.FADEOUT;
		startFadeTime = Time.time;
		isShow = false;
	}

	public void FadeIn()
	{
		// Calls are ignored while already fading in or fully shown. A call during a fade-out first
		// restores the saved alphas, so the new targets are read from full values rather than
		// half-faded ones.
		if (fadeState == FadeState.FADEIN || isShow == true)
			return;

		if (fadeState == FadeState.FADEOUT)
			RestoreFadeAlpha ();

		ShowChild ();

		fadeState = FadeState.FADEIN;
		startFadeTime = Time.time;
		isShowTime = Time.time;

		// Each component's current alpha becomes its fade-in target, and its visible alpha starts
		// at zero.
		images = Torteria.Util.GetComponentsInMyNodes<Image> (transform);
		if (images != null && images.Length > 0) {
			imageAlphas = new float[images.Length];
			for (int i = 0; i < imageAlphas.Length; i++) {
				Color c = images [i].color;
				imageAlphas [i] = c.a;
				c.a = 0.0f;
				images [i].color = c;
			}
		}

		texts = Torteria.Util.GetComponentsInMyNodes<Text> (transform);
		if (texts != null && texts.Length > 0) {
			textAlphas = new float[texts.Length];
			for (int i = 0; i < textAlphas.Length; i++) {
				Color c = texts [i].color;
				textAlphas [i] = c.a;
				c.a = 0.0f;
				texts [i].color = c;
			}
		}

		buttons = Torteria.Util.GetComponentsInMyNodes<Button> (transform);
		if (buttons != null && buttons.Length > 0) {
			buttonAlphas = new float[buttons.Length];
			for (int i = 0; i < buttonAlphas.Length; i++) {
				// Buttons without an image are skipped here and in every later pass, so their
				// alpha slots are never read.
				if (buttons [i].image == null)
					continue;

				ColorBlock cb = buttons [i].colors;
				Color c = cb.normalColor;
				buttonAlphas [i] = c.a;
				c.a = 0.0f;
				cb.normalColor = c;
				buttons [i].colors = cb;
			}
		}
	}


	
	private void ProcessFade(){
		if (fadeState == FadeState.NONE || fadeState == FadeState.SHOW)
			return;

		// This stays false only when every component has reached its end value this frame, which
		// ends the fade.
		bool targetExist = false;
		for (int i = 0; images != null && i < images.Length; i++) {
			Color c = images [i].color;
			if (fadeState == FadeState.FADEOUT) {
				// Example: at 60 fps deltaTime is about 0.0167, so alpha drops about 0.033 per
				// frame and goes from 1 to 0 in about 30 frames.
				c.a -= Time.deltaTime * SLIDE_HIDE_SPEED;
				if (c.a > 0.0f)
					targetExist = true;
				else
					c.a = 0.0f;
			}
			else if (fadeState == FadeState.FADEIN) {
				c.a += Time.deltaTime * SLIDE_SHOW_SPEED;
				if (c.a < imageAlphas [i])
					targetExist = true;
				else
					c.a = imageAlphas [i];
			}

			images [i].color = c;
		}

		for (int i = 0; texts != null && i < texts.Length; i++) {
			Color c = texts [i].color;
			if (fadeState == FadeState.FADEOUT) {
				c.a -= Time.deltaTime * SLIDE_HIDE_SPEED;
				if (c.a > 0.0f)
					targetExist = true;
				else
					c.a = 0.0f;
			}
			else if (fadeState == FadeState.FADEIN) {
				c.a += Time.deltaTime * SLIDE_SHOW_SPEED;
				if (c.a < textAlphas [i])
					targetExist = true;
				else
					c.a = textAlphas [i];
			}
			
			texts[i].color = c;
		}

		for (int i = 0; buttons != null && i < buttons.Length; i++) {
			if (buttons [i].image == null)
				continue;

			ColorBlock cb = buttons[i].colors;
			Color c = cb.normalColor;
			if (fadeState == FadeState.FADEOUT) {
				c.a -= Time.deltaTime * SLIDE_HIDE_SPEED;
				if (c.a > 0.0f)
					targetExist = true;
				else
					c.a = 0.0f;
			}
			else if (fadeState == FadeState.FADEIN) {
				c.a += Time.deltaTime * SLIDE_SHOW_SPEED;
				if (c.a < buttonAlphas [i])
					targetExist = true;
				else
					c.a = buttonAlphas [i];
			}
			
			cb.normalColor = c;
			buttons [i].colors = cb;
		}

		// On a finished fade-out, alphas are restored before the children are deactivated, so they
		// stay hidden while holding their full values.
		if (targetExist == false) {
			if (fadeState == FadeState.FADEOUT) {
				RestoreFadeAlpha();
				HideChild();
				Debug.Log ("FadeNone");
				isShow = false;
				fadeState = FadeState.NONE;
			} else { //fade in complete
				isShow = true;
				Debug.Log ("SHOW");
				fadeState = FadeState.SHOW;
			}
		}
	}
	
	/// <summary>
	/// The null checks cover FadeOut being called before any FadeIn has recorded alphas.
	/// </summary>
	private void RestoreFadeAlpha() {
		for (int i = 0; imageAlphas != null && i < imageAlphas.Length; i++) {
			Color c = images [i].color;
			c.a = imageAlphas [i];
			images [i].color = c;
		}

		for (int i = 0; textAlphas != null && i < textAlphas.Length; i++) {
			Color c = texts [i].color;
			c.a = textAlphas [i];
			texts [i].color = c;
		}

		for (int i = 0; buttonAlphas != null && i < buttonAlphas.Length; i++) {
			if (buttons [i].image == null)
				continue;
			
			ColorBlock cb = buttons[i].colors;;
			Color c = cb.normalColor;
			c.a = buttonAlphas [i];
			cb.normalColor = c;
			buttons [i].colors = cb;
		}
	}
}
