/*
 * Shows and hides this object's direct children with an alpha fade. Awake deactivates the
 * children, and Start calls Show when fadeOnAwake is set. Show records the current alpha of each
 * Image, Text and button normal color that Util.GetComponentsInMyNodes returns, zeroes them and
 * activates the children. ProcessFade then raises each alpha every frame back to its recorded
 * value and finally makes the buttons interactable. Hide disables the buttons, fades everything to
 * 0, restores the recorded alphas and deactivates the children, so the next Show fades up to the
 * original values.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Torteria;

public class UIFaderChilds : MonoBehaviour
{
	/// <summary>
	/// When true, the Image, Text and Button on this object itself join the faded sets.
	/// </summary>
	public bool inclueRoot;
	public bool fadeOnAwake = true;

    enum FadeState
    {
        NONE, FADEOUT, FADEIN
    }

    /// <summary>
    /// Set as soon as Show runs, before the fade ends, but cleared only after a hide's fade out
    /// finishes.
    /// </summary>
    bool isShow = false;
    public bool IsShow { get { return isShow; } }

    /// <summary>
    /// Rejects a Show or Hide while another is running. PlayShowAni never yields, so in practice
    /// only calls made during a fade out are rejected.
    /// </summary>
    bool isAction = false;
    Transform[] childs = null;
    RectTransform rt = null;
    FadeState fadeState = FadeState.NONE;
    Image[] images;
    Text[] texts;
    Button[] buttons;
    /// <summary>
    /// Target alphas recorded by FadeIn, matched by index to the component arrays.
    /// </summary>
    float[] imageAlphas;
    float[] textAlphas;
    float[] buttonAlphas;
    float startFadeTime = 0;
    /// <summary>
    /// Alpha change per second. At 1.0 a fade from 1 to 0 takes one second and at 2.0 half a
    /// second; fading in to a recorded 0.8 at 1.0 takes 0.8 s.
    /// </summary>
    public float FADE_SPEED = 1.0f;

    void Awake()
    {
        rt = GetComponent<RectTransform>();
        List<Transform> childList = GetChildList(transform);
        childs = childList.ToArray();
        HideChild();
    }

    void Start()
    {
        if (fadeOnAwake)
        {
            Show();
        }
    }

    /// <summary>
    /// Collects direct children only; deeper nodes follow their parent's active state.
    /// </summary>
    List<Transform> GetChildList(Transform root)
    {
        List<Transform> list = new List<Transform>();

        for (int i = 0; i < root.childCount; i++)
        {
            Transform t = root.GetChild(i);
            list.Add(t);
        }

        return list;
    }

    void Update()
    {
        ProcessFade();
    }

    void HideChild()
    {
        for (int child = 0; childs != null && child < childs.Length; child++)
        {
            if (childs[child] != transform)
            {
                childs[child].gameObject.SetActive(false);
            }
        }
    }

    void ShowChild()
    {
        for (int child = 0; childs != null && child < childs.Length; child++)
        {
            if (childs[child] != transform)
            {
                childs[child].gameObject.SetActive(true);
            }
        }
    }

    public void Hide()
    {
        StartCoroutine(PlayHideAni());
    }

    public void Show()
    {
        StartCoroutine(PlayShowAni());
    }

    IEnumerator PlayHideAni()
    {
        if (isAction == true)
        {
            yield break;
        }

        isAction = true;

        // Buttons are disabled so they can't be clicked while fading, and only the end of a fade
        // in turns them back on.
        for (int i = 0; buttons != null && i < buttons.Length; i++)
        {
            if(buttons[i])
            {
                buttons[i].interactable = false;
            }
        }

        FadeOut();

        // yield return 0 waits one frame. Coroutines resume after all Update calls, so once
        // ProcessFade ends the fade and restores the alphas, HideChild deactivates the children in
        // that same frame, before it is drawn.
        while (fadeState == FadeState.FADEOUT)
        {
            yield return 0;
        }

        HideChild();

        isShow = false;
        isAction = false;
    }

    IEnumerator PlayShowAni()
    {
        if (isAction == true)
        {
            yield break;
        }

        isAction = true;
        // The alphas are recorded and zeroed before ShowChild activates the children.
        FadeIn();
        ShowChild();

        isShow = true;
        isAction = false;
    }

    void FadeOut()
    {
        fadeState = FadeState.FADEOUT;
        startFadeTime = Time.time;
    }

    void FadeIn()
    {
        // A fade still in progress is cancelled by restoring the stored alphas first.
        // Otherwise FadeIn would record the half-faded alphas as the targets.
        if (fadeState != FadeState.NONE)
        {
            RestoreFadeAlpha();
        }

        fadeState = FadeState.FADEIN;
        startFadeTime = Time.time;

        // The arrays and recorded alphas are rebuilt on every fade in from the components' values
        // at this moment.
        images = Util.GetComponentsInMyNodes<Image>(transform);
        
        if(inclueRoot)
        {
            Image root = GetComponent<Image>();
            if(root)
            {
                Util.ArrayAdd<Image>(ref images, root);
            }
        }
        
        if (images != null && images.Length > 0)
        {
            imageAlphas = new float[images.Length];
            for (int i = 0; i < imageAlphas.Length; i++)
            {
                Color c = images[i].color;
                imageAlphas[i] = c.a;
                c.a = 0;
                images[i].color = c;
            }
        }

        texts = Util.GetComponentsInMyNodes<Text>(transform);

        if(inclueRoot)
        {
            Text root = GetComponent<Text>();
            if(root)
            {
                Util.ArrayAdd<Text>(ref texts, root);
            }
        }
        
        if (texts != null && texts.Length > 0)
        {
            textAlphas = new float[texts.Length];
            for (int i = 0; i < textAlphas.Length; i++)
            {
                Color c = texts[i].color;
                textAlphas[i] = c.a;
                c.a = 0;
                texts[i].color = c;
            }
        }

        buttons = Util.GetComponentsInMyNodes<Button>(transform);

        if(inclueRoot)
        {
            Button root = GetComponent<Button>();
            if(root)
            {
                Util.ArrayAdd<Button>(ref buttons, root);
            }
        }

        if (buttons != null && buttons.Length > 0)
        {
            buttonAlphas = new float[buttons.Length];
            // Only buttons with an image get a stored alpha and a fade. The others keep 0 in
            // buttonAlphas and are skipped by every later loop.
            for (int i = 0; i < buttonAlphas.Length; i++)
            {
                if (buttons[i].image)
                {
                    // ColorBlock is a struct, so the copy is changed and then assigned back to
                    // colors for the change to apply.
                    ColorBlock cb = buttons[i].colors;
                    Color c = cb.normalColor;
                    buttonAlphas[i] = c.a;
                    c.a = 0;
                    cb.normalColor = c;
                    buttons[i].colors = cb;
                }
            }
        }
    }

    void ProcessFade()
    {
        if (fadeState == FadeState.NONE)
        {
            return;
        }

        // Set while any component is still short of its target, so the fade ends only in the frame
        // when every component has reached it.
        bool stillProceed = false;

        // Images Fade
        for (int i = 0; images != null && i < images.Length; i++)
        {
            if (!images[i])
            {
                continue;
            }

            Color c = images[i].color;

            if (fadeState == FadeState.FADEOUT)
            {
                // The alpha falls by Time.deltaTime * FADE_SPEED and is clamped at 0; at 60 frames
                // per second and speed 1, each frame removes about 0.0167.
                c.a -= Time.deltaTime * FADE_SPEED;
                if (c.a > 0)
                {
                    stillProceed = true;
                }
                else
                {
                    c.a = 0.0f;
                }
            }
            else if (fadeState == FadeState.FADEIN)
            {
                c.a += Time.deltaTime * FADE_SPEED;
                // Fading in stops at the recorded alpha, not at 1, so a partly transparent element
                // returns to its own value.
                if (c.a < imageAlphas[i])
                {
                    stillProceed = true;
                }
                else
                {
                    c.a = imageAlphas[i];
                }
            }

            images[i].color = c;
        }

        // Texts Fade
        for (int i = 0; texts != null && i < texts.Length; i++)
        {
            if (!texts[i])
            {
                continue;
            }

            Color c = texts[i].color;

            if (fadeState == FadeState.FADEOUT)
            {
                c.a -= Time.deltaTime * FADE_SPEED;
                if (c.a > 0)
                {
                    stillProceed = true;
                }
                else
                {
                    c.a = 0.0f;
                }
            }
            else if (fadeState == FadeState.FADEIN)
            {
                c.a += Time.deltaTime * FADE_SPEED;
                if (c.a < textAlphas[i])
                {
                    stillProceed = true;
                }
                else
                {
                    c.a = textAlphas[i];
                }
            }

            texts[i].color = c;
        }

        // Buttons Fade
        for (int i = 0; buttons != null && i < buttons.Length; i++)
        {
            if (!buttons[i])
            {
                continue;
            }

            if(buttons[i].image == null)
            {
                continue;
            }

            ColorBlock cb = buttons[i].colors;
            Color c = cb.normalColor;

            if (fadeState == FadeState.FADEOUT)
            {
                c.a -= Time.deltaTime * FADE_SPEED;
                if (c.a > 0)
                {
                    stillProceed = true;
                }
                else
                {
                    c.a = 0.0f;
                }
            }
            else if (fadeState == FadeState.FADEIN)
            {
                c.a += Time.deltaTime * FADE_SPEED;
                if (c.a < buttonAlphas[i])
                {
                    stillProceed = true;
                }
                else
                {
                    c.a = buttonAlphas[i];
                }
            }

            cb.normalColor = c;
            buttons[i].colors = cb;
        }

        if (stillProceed == false)
        {
            // After a fade out the zeroed alphas are put back at once, while PlayHideAni
            // deactivates the children in the same frame. The restored values are what the next
            // FadeIn records.
            if (fadeState == FadeState.FADEOUT)
            {
                RestoreFadeAlpha();
            }
            else
            {
                for (int i = 0; buttons != null && i < buttons.Length; i++)
                {
                    buttons[i].interactable = true;
                }
            }

            fadeState = FadeState.NONE;
        }
    }

    /// <summary>
    /// Writes the recorded alphas back by index, which relies on images, texts and buttons still
    /// matching the alpha arrays built by the same FadeIn.
    /// </summary>
    void RestoreFadeAlpha()
    {
        for (int i = 0; imageAlphas != null && i < imageAlphas.Length; i++)
        {
            Color c = images[i].color;
            c.a = imageAlphas[i];
            images[i].color = c;
        }

        for (int i = 0; textAlphas != null && i < textAlphas.Length; i++)
        {
            Color c = texts[i].color;
            c.a = textAlphas[i];
            texts[i].color = c;
        }

        for (int i = 0; buttonAlphas != null && i < buttonAlphas.Length; i++)
        {
            if (buttons[i].image == null)
            {
                continue;
            }

            Color c = buttons[i].colors.normalColor;
            c.a = buttonAlphas[i];
            ColorBlock cb = buttons[i].colors;
            cb.normalColor = c;
            buttons[i].colors = cb;
        }
    }
}
