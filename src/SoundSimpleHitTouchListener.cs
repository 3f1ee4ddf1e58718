/*
 * Plays the simple hit sound through SFXManager on this UI element's pointer and drag events, each
 * gated by its own public flag. By default, press and release make a sound while drag start and
 * end do not.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SoundSimpleHitTouchListener : Element,IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IEndDragHandler
{
    public bool onTouchDown = true;
    public bool onTouchUp = true;
    public bool onBeginDrag = false;
    public bool onEndDrag = false;

    public void PlaySound()
    {
        SFXManager.Inst.PlayGameSimpleHit();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onTouchDown)
        {
            PlaySound();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onTouchUp)
        {
            PlaySound();
        }
    }

    /// <summary>
    /// Empty, so a click adds no sound beyond those played on press and release.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag)
        {
            PlaySound();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag)
        {
            PlaySound();
        }
    }
}
