/*
 * Plays a sound on pointer down, pointer up, begin drag or end drag, and each trigger has its own
 * flag. Awake chooses the source once: a custom AudioSource first, otherwise the clip played
 * through SFXManager, otherwise the element's own audio.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SoundTouchListener : Element, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Down and up both default to on, so a tap plays the sound twice unless one of them is turned
    /// off.
    /// </summary>
    public bool onTouchDown = true;
    public bool onTouchUp = true;
    public bool onBeginDrag;
    public bool onEndDrag;
    [Space(5f)]
    public AudioClip sound;
    public AudioSource customAudio;

    /// <summary>
    /// Chosen once in Awake, so assigning sound or customAudio later doesn't change which path
    /// plays.
    /// </summary>
    private bool playCustomAudio;
    private bool playInSFXManager;

    private void Awake()
    {
        if (customAudio)
        {
            playCustomAudio = true;
        }
        else if (sound)
        {
            playInSFXManager = true;
        }
    }

    public void PlaySound()
    {
        if (playInSFXManager)
        {
            SFXManager.Inst.PlayCustomSound(sound);
        }
        else if (playCustomAudio)
        {
            customAudio.Play();
        }
        else
        {
            // Fallback used when neither a custom source nor a clip was set at Awake.
            audio.Play();
        }
    }

    public void SetOnTouchDown(bool value)
    {
        onTouchDown = value;
    }

    public void SetOnTouchUp(bool value)
    {
        onTouchUp = value;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onTouchDown) PlaySound();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onTouchUp) PlaySound();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag) PlaySound();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag) PlaySound();
    }
}
