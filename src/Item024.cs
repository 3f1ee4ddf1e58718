/*
 * Makes a draggable puzzle piece that goes back to its starting position unless something else
 * moves it. It can also hold a finish animation that the puzzle plays on success.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Item024 : DragObject,IPointerDownHandler
{
    public CallbackAction OnRevertAction;

    Vector2 startPos;

    Tween finishTween;
    
    void Awake()
    {
        startPos = pos;
        onBeginDragEvent.AddListener(() =>
        {
            transform.SetAsLastSibling();
        });
        onEndDragEvent.AddListener(() =>
        {
            // TweensByTarget with playingOnly true returns only running tweens. Unity's event
            // system sends the drop before end-drag, so a slot's move tween is already playing
            // after an accepted drop, and the revert is skipped.
            if(DOTween.TweensByTarget(transform,true) == null || DOTween.TweensByTarget(transform, true).Count == 0)
            {
                Revert();
            }
        }
        );
    }

    public void SetFinishTween(Tween tween)
    {
        finishTween = tween;
    }

    public void PlayFinishTween()
    {
        finishTween.Play();
    }

    public void OnRevert()
    {
        if(OnRevertAction != null)
        {
            OnRevertAction();
            // The callback is cleared so it runs at most once per placement.
            OnRevertAction = null;
        }
    }

    public void Revert()
    {
        OnRevert();
        transform.DOLocalMove(startPos, 0.3f).SetEase(Ease.OutSine);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SFXManager.Inst.PlayGameSimpleHit();
    }
}
