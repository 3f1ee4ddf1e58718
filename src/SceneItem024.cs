/*
 * Handles a tap on a scene object. The object takes refItem's sprite, grows to twice that sprite's
 * pixel size over 1 s, and fades out from 0.8 s. refItem becomes visible and touchable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SceneItem024 : Element, IPointerDownHandler
{
    public Element refItem;

    void Awake()
    {
    }

    void Pickup()
    {
        // Touch is disabled first so the object can be picked up only once.
        DisableTouch();
        transform.SetAsLastSibling();
        transform.localScale = Vector3.one;
        image.sprite = refItem.image.sprite;
        rect.DOSizeDelta(image.sprite.rect.size * 2f, 1f).SetEase(Ease.OutQuad);
        image.DOFade(0, 0.5f).SetEase(Ease.OutSine).SetDelay(0.8f);
        refItem.SetImageAlpha(1);
        refItem.EnableTouch();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Pickup();
        audio.Play();
    }
}
