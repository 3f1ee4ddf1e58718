/*
 * Builds two paused, reusable DOTween sequences that animate puzzleObject in and out by position,
 * scale and fade, each part optional. PuzzleShow and PuzzleHide replay them and raise their
 * events. The remaining methods raise completion events or forward to SFXManager. InitAnimations
 * must run before show or hide, which Awake ensures.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class PuzzleController : Element {
    /// <summary>
    /// fromValue is the hidden-state value: the show tween animates from it to the current value,
    /// and the hide tween animates to it. The fade tween uses only x.
    /// </summary>
    [Serializable]
    public class PuzzleTweenParams {
        public bool ignore;
        public Vector2 fromValue;
        public float duration = 0.5f;
        public Ease showEase = Ease.InSine;
        public Ease hideEase = Ease.OutSine;
    }

    public UnityEvent completeEvents;
    public UnityEvent showEvents;
    public UnityEvent hideEvents;
    
    [Header("[Puzzle Tween Params]")] 
    public Element puzzleObject;
    public PuzzleTweenParams posTweenParams;
    public PuzzleTweenParams scaleTweenParams;
    public PuzzleTweenParams fadeTweenParams;

    public UnityEvent onTweenShowedEvents;
    public UnityEvent onTweenHidedEvents;

    private Sequence showTween, hideTween;

    public virtual void Awake() {
        InitAnimations();
    }

    public void InitAnimations() {
        showTween = DOTween.Sequence();
        hideTween = DOTween.Sequence();
        
        var p = posTweenParams;
        if (!p.ignore)
        {
            // From() makes the tween run from fromValue to the anchored position current at this
            // moment. Join runs all parts in parallel, so a sequence lasts as long as its longest
            // part.
            showTween.Join(puzzleObject.rect.DOAnchorPos(p.fromValue, p.duration).SetEase(p.showEase).From());
            hideTween.Join(puzzleObject.rect.DOAnchorPos(p.fromValue, p.duration).SetEase(p.hideEase));
        }
        
        p = scaleTweenParams;
        if (!p.ignore)
        {
            showTween.Join(puzzleObject.rect.DOScale(p.fromValue, p.duration).SetEase(p.showEase).From());
            hideTween.Join(puzzleObject.rect.DOScale(p.fromValue, p.duration).SetEase(p.hideEase));
        }
        
        p = fadeTweenParams;
        if (!p.ignore)
        {
            showTween.Join(puzzleObject.adapter.canvasGroup.DOFade(p.fromValue.x, p.duration).SetEase(p.showEase).From());
            hideTween.Join(puzzleObject.adapter.canvasGroup.DOFade(p.fromValue.x, p.duration).SetEase(p.hideEase));
        }

        showTween.OnComplete(onTweenShowedEvents.Invoke);
        hideTween.OnComplete(onTweenHidedEvents.Invoke);
            
        // Without this, DOTween would kill the sequences once they complete, and Restart could not
        // replay them.
        showTween.SetAutoKill(false);
        hideTween.SetAutoKill(false);
        
        // Start and end values are captured now, from the object's state during Awake.
        showTween.ForceInit();
        hideTween.ForceInit();
        
        showTween.Pause();
        hideTween.Pause();
    }

    public void PuzzleShow()
    {
        showTween.Restart();
        
        showEvents.Invoke();
    }

    public void PuzzleHide()
    {
        hideTween.Restart();
        
        hideEvents.Invoke();
    }

    public void PuzzleComplete()
    {
        completeEvents.Invoke();
    }

    public void PuzzleCompleteDelayed(float delay)
    {
        // Invoke looks the method up by its name string, so renaming PuzzleComplete would silently
        // stop this call from working.
        Invoke("PuzzleComplete", delay);
    }

    public void PlaySoundPuzzleFadeIn()
    {
        SFXManager.Inst.PlayPuzzleFadeIn();
    }
    
    public void PlaySoundPuzzleFadeOut()
    {
        SFXManager.Inst.PlayPuzzleFadeOut();
    }
    
    public void PlaySoundPuzzleSolution()
    {
        SFXManager.Inst.PlayPuzzleSolution();
    }
    
    public void PlaySoundPuzzleSolutionDelayed(float delay)
    {
        // SFXManager applies the delay, not this component.
        SFXManager.Inst.PlayPuzzleSolutionDelayed(delay);
    }

}
