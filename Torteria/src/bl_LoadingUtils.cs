/*
 * Looks up a loading indicator by its ID by scanning every active one in the scene, and returns
 * the first match, or null with a warning.
 */
using UnityEngine;
public static class bl_LoadingUtils
{
    public static bl_LoadingEffect GetLoading(int id)
    {
        var loadingsList = GameObject.FindObjectsOfType<bl_LoadingEffect>();
        foreach (var ld in loadingsList)
        {
            if (ld.ID == id)
                return ld;
        }
        Debug.LogWarning(string.Format("Loading with ID: {0} doesn't exist in this scene.", id));
        return null;
    }
}
