/*
 * Cycles through a list of loading-indicator prefabs and keeps one instance at a time under Panel.
 * Each Change destroys the instance on show, steps the index with wraparound and spawns the next
 * prefab centred in the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class bl_LEExampleManager : MonoBehaviour
{
    public Transform Panel;
    public GameObject CurrentObj;
    public List<GameObject> AllPrefabs = new List<GameObject>();
    /// <summary>
    /// Starts at 0, so the first forward Change shows the second prefab.
    /// </summary>
    private int current = 0;

    public void Change(bool forward)
    {
        if (CurrentObj != null) {
            Destroy(CurrentObj);
            CurrentObj = null;
        }
        if (forward)
        {
            // With three prefabs, forward from 2 wraps to 0 and backward from 0 wraps to 2.
            if (current < AllPrefabs.Count - 1) {
                current++;
            } else {
                current = 0;
            }
        }
        else
        {
            if (current > 0) {
                current--;
            } else {
                current = AllPrefabs.Count - 1;
            }
        }

        CurrentObj = Instantiate(AllPrefabs[current]);
        CurrentObj.transform.SetParent(Panel, false);
        CurrentObj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
}
