/*
 * Keeps this element's anchored position, z rotation and x/y scale following targetRect, and can
 * also mirror the target's active state. Awake records both rects' starting values and their
 * offsets, and Update rewrites the bound properties every frame from those. With percent at 1 the
 * element keeps its starting offset to the target; with any other value it moves by that fraction
 * of the target's change since Awake.
 */
using System.Collections;
using UnityEngine;

public class Bind : Element
{
    [Space(5)]
    public RectTransform targetRect;
    [Space(5)]
    public bool active;
    public bool enable;
    [Space(5)]
    public bool relative = true;
    [Space(5)]
    public bool bindPosition;
    public bool bindRotation;
    public bool bindScale;
    public bool bindX = true;
    public bool bindY = true;
    [Space(5)]
    public float percent = 1;
    /// <summary>
    /// Starting values and offsets are captured once in Awake, and only if targetRect is set then;
    /// a target assigned later leaves them at zero.
    /// </summary>
    Vector2 startPosition;
    float startRotation;
    Vector3 startScale;
    Vector2 targetStartPosition;
    float targetStartRotation;
    Vector3 targetStartScale;
    Vector2 deltaPosition;
    float deltaRotation;
    Vector3 deltaScale;

    public void Awake()
    {
        if (targetRect)
        {
            startPosition = rect.anchoredPosition;
            startRotation = rect.rotation.eulerAngles.z;
            startScale = rect.localScale;

            targetStartPosition = targetRect.anchoredPosition;
            targetStartRotation = targetRect.rotation.eulerAngles.z;
            targetStartScale = targetRect.localScale;

            // Each delta equals the start value minus the target's start value, so the
            // percent-is-1 branches in Update give the same result the fraction formula would give
            // at 1.
            deltaPosition = rect.anchoredPosition - targetRect.anchoredPosition;
            // Rotations are world ones here, as Update reads and writes them, so the offset and the
            // start values stay consistent when a parent is rotated.
            deltaRotation = rect.rotation.eulerAngles.z - targetRect.rotation.eulerAngles.z;
            deltaScale = rect.localScale - targetRect.localScale;
        }
    }

    public void Update()
    {
        if (!targetRect)
        {
            return;
        }

        // active: an inactive element gets no Update, so the level manager waits for the target to
        // come back and activates it again.
        if (active && rect.gameObject.activeSelf != targetRect.gameObject.activeSelf)
        {
            rect.gameObject.SetActive(targetRect.gameObject.activeSelf);
            if (!rect.gameObject.activeSelf) GameObjectSingleton<LevelManager>.Inst.StartCoroutine(ActivateWithTarget());
        }

        // bindPosition
        if (bindPosition)
        {
            var lp = rect.anchoredPosition;
            // Example with percent 0.5: start x 100, target start x 0 and target now at 40 give x
            // = 100 + 40 * 0.5 = 120. Only axes with bindX or bindY set are written.
            if (percent == 1)
            {
                if (bindX)
                {
                    lp.x = targetRect.anchoredPosition.x + deltaPosition.x;
                }
                if (bindY)
                {
                    lp.y = targetRect.anchoredPosition.y + deltaPosition.y;
                }
            }
            else
            {
                if (bindX)
                {
                    lp.x = startPosition.x + (targetRect.anchoredPosition.x - targetStartPosition.x) * percent;
                }
                if (bindY)
                {
                    lp.y = startPosition.y + (targetRect.anchoredPosition.y - targetStartPosition.y) * percent;
                }
            }
            rect.anchoredPosition = lp;
        }

        // bindRotation
        if (bindRotation)
        {
            // The x and y Euler angles come from the local rotation while z is world-based, and
            // the whole set is written as the world rotation; bindX and bindY do not apply here.
            var lr = rect.localRotation.eulerAngles;
            var tr = targetRect.rotation.eulerAngles.z;
            if (percent == 1)
            {
                lr.z = tr + deltaRotation;
            }
            else
            {
                lr.z = startRotation + (tr - targetStartRotation) * percent;
            }

            var q = rect.rotation;
            q.eulerAngles = lr;
            rect.rotation = q;
        }

        // bindScale
        if (bindScale)
        {
            // Only x and y are bound; z keeps its current value.
            Vector3 ls = rect.localScale;
            if (percent == 1)
            {
                if (bindX)
                {
                    ls.x = targetRect.localScale.x + deltaScale.x;
                }
                if (bindY)
                {
                    ls.y = targetRect.localScale.y + deltaScale.y;
                }
            }
            else
            {
                if (bindX)
                {
                    ls.x = startScale.x + (targetRect.localScale.x - targetStartScale.x) * percent;
                }
                if (bindY)
                {
                    ls.y = startScale.y + (targetRect.localScale.y - targetStartScale.y) * percent;
                }
            }
            rect.localScale = ls;
        }
    }

    IEnumerator ActivateWithTarget()
    {
        // Ends when the target is active again or destroyed; the final check also covers this
        // component being destroyed or active being cleared meanwhile, and then nothing is
        // switched on.
        while (targetRect && !targetRect.gameObject.activeSelf)
        {
            yield return null;
        }
        if (this && targetRect && active)
        {
            rect.gameObject.SetActive(true);
        }
    }
}
