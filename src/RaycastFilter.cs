/*
 * Lets pointer raycasts hit this object only while blockRaycasts is true.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RaycastFilter : MonoBehaviour, ICanvasRaycastFilter
{
    public bool blockRaycasts;

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return blockRaycasts;
    }
}
