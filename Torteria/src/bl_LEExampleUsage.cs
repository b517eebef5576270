/// <summary>
/// Example script with the basic usage of the asset
/// </summary>
using UnityEngine;

public class bl_LEExampleUsage : MonoBehaviour
{
    public int ID;

    public void Show()
    {
        // If no indicator has this ID, GetLoading returns null and this line throws; Hide behaves
        // the same way.
        bl_LoadingUtils.GetLoading(ID).isLoading = true;
    }

    public void Hide()
    {
        bl_LoadingUtils.GetLoading(ID).isLoading = false;
    }
}
