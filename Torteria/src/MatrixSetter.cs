/*
 * Defines an empty pre-render callback, so it has no effect.
 */
using UnityEngine;

public class MatrixSetter : MonoBehaviour
{
    private void OnPreRender()
    {
    }
}
