/*
 * Resizes a RawImage's RectTransform to its texture's aspect ratio, capped by bestSize, whenever a
 * new texture appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageBestFit : MonoBehaviour
{

    public Vector2 bestSize;
    public bool useLetterBox;
    public float refreshCoolTime = 1;
    private RectTransform rt;
    private float maxWidth;
    private float minWidth;
    private RawImage myImg;
    private float coolTime;
    private Texture lastTx;

    void Start()
    {
        myImg = GetComponent<RawImage>();
        rt = GetComponent<RectTransform>();
        maxWidth = Mathf.Max(rt.sizeDelta.x, rt.sizeDelta.y);
        minWidth = Mathf.Min(rt.sizeDelta.x, rt.sizeDelta.y);
    }

    public void Refresh()
    {
        // The longer side is capped: a 1920x1080 texture with bestSize.x 800 becomes 800 by 450; a
        // portrait one is capped by bestSize.y instead. Textures smaller than the cap keep their
        // pixel size.
        if (myImg.mainTexture.width > myImg.mainTexture.height)
        {
            var s = rt.sizeDelta;
            s.x = Mathf.Min(myImg.mainTexture.width, bestSize.x);
            s.y = myImg.mainTexture.height * (s.x / myImg.mainTexture.width);
            rt.sizeDelta = s;
        }
        else
        {
            var s = rt.sizeDelta;
            s.y = Mathf.Min(myImg.mainTexture.height, bestSize.y);
            s.x = myImg.mainTexture.width * (s.y / myImg.mainTexture.height);
            rt.sizeDelta = s;
        }
        lastTx = myImg.texture;
    }
    void Update()
    {
        // Refits only when the texture changed and refreshCoolTime seconds have passed since the
        // last refit.
        if (!myImg.texture || coolTime > Time.time || lastTx == myImg.texture)
        {
            return;
        }
        Refresh();
        coolTime = Time.time + refreshCoolTime;
    }
}
