/*
 * Fills its UI from myLocInfo in Start: the sprite is loaded from Resources at "UI/" plus myType's
 * name, and the title comes from the name. It then registers with TouchRaycaster, whose hit calls
 * OnTouch to play the button sound.
 */
using Torteria;
using UnityEngine;
using UnityEngine.UI;

public class TouchReceiver : MonoBehaviour
{
    public Text title;
    public Text distance;
    public Image icon;
    public GameObject wifi;
    public GameObject info;
    public GameObject outLine;
    public LocInfo myLocInfo;

    [HideInInspector]
    public Collider myCol;

    private void Start()
    {
        myCol = GetComponent<Collider>();
        icon.sprite = Resources.Load<Sprite>("UI/" + myLocInfo.myType.ToString());
        title.text = myLocInfo.name;
        TouchRaycaster.Instance.Add(this);
    }

    public void OnTouch(bool isSound = true)
    {
        Torteria.Singleton<SFX>.Instance.PlayButton();
    }

    public void ShowOutLine(Color c)
    {
        outLine.SetActive(true);
        outLine.GetComponent<Image>().color = c;
        // Invoke looks up the method by name, so renaming HideOutLine silently stops the 0.1 s
        // flash from ending.
        Invoke("HideOutLine", 0.1f);
    }

    void HideOutLine()
    {
        outLine.SetActive(false);
    }

    private void _OnTouch()
    {
        Destroy(gameObject);
    }
}
