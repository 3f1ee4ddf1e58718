// Stand-in replacement for DOTween (Demigiant), written for this project: DOTween Pro's
// DOTweenAnimation component (ABSAnimationComponent in DG.Tweening.Core). It builds its tween in
// Awake (Start when Awake could not) from its inspector settings, with the GameObject as the
// tween's target, and plays, rewinds, restarts ... every tween of that GameObject, or those with an id.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public bool hasOnStart, hasOnPlay, hasOnUpdate, hasOnStepComplete, hasOnComplete, hasOnTweenCreated, hasOnRewind;
        public UnityEvent onStart = new UnityEvent(), onPlay = new UnityEvent(), onUpdate = new UnityEvent(),
            onStepComplete = new UnityEvent(), onComplete = new UnityEvent(), onTweenCreated = new UnityEvent(), onRewind = new UnityEvent();
        /// <summary>The tween built from the settings; null before it is built and once it is killed.</summary>
        [NonSerialized] public Tween tween;
    }
}

namespace DG.Tweening
{
    public class DOTweenAnimation : ABSAnimationComponent
    {
        public bool targetIsSelf = true;
        public GameObject targetGO;
        public bool tweenTargetIsTargetGO = true;
        public float delay;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        public LoopType loopType;
        public int loops = 1;
        public string id = "";
        public bool isRelative, isFrom, isIndependentUpdate;
        public bool autoKill = true;
        public bool isActive = true;
        /// <summary>DOTween Pro's editor sets it for a well-formed animation; objects built in code are valid by default.</summary>
        public bool isValid = true;
        /// <summary>The component tweened; when left null it is found on the GameObject from the animation type.</summary>
        public Component target;
        public DOTweenAnimationType animationType;
        public bool autoPlay = true;
        public bool useTargetAsV3;
        public float endValueFloat;
        public Vector3 endValueV3;
        public bool optionalBool0;
        public RotateMode optionalRotationMode;

        bool tweenCreated;

        void Awake()
        {
            if (!isActive || !isValid || animationType == DOTweenAnimationType.Move && useTargetAsV3) return;
            CreateTween();
            tweenCreated = tween != null;
        }

        void Start()
        {
            if (tweenCreated || !isActive || !isValid) return;
            CreateTween();
            tweenCreated = tween != null;
        }

        void OnDestroy()
        {
            if (tween != null && tween.IsActive()) tween.Kill();
            tween = null;
        }

        GameObject TweenGO => tweenTargetIsTargetGO && !targetIsSelf && targetGO != null ? targetGO : gameObject;

        Component FindTarget(GameObject go)
        {
            switch (animationType)
            {
                case DOTweenAnimationType.Fade:
                    return (Component)go.GetComponent<SpriteRenderer>() ?? (Component)go.GetComponent<Graphic>() ?? go.GetComponent<CanvasGroup>();
                default: return go.transform;
            }
        }

        /// <summary>Builds the tween from the settings (killing none), and plays or pauses it per autoPlay.</summary>
        public void CreateTween()
        {
            if (animationType == DOTweenAnimationType.None) return;
            if (target == null) target = FindTarget(targetIsSelf || targetGO == null ? gameObject : targetGO);
            if (target == null) { Debug.LogWarning(name + " :: DOTweenAnimation has no target for a " + animationType + " tween"); return; }
            Transform tr = target.transform;
            tween = null;
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove: tween = tr.DOLocalMove(endValueV3, duration, optionalBool0); break;
                case DOTweenAnimationType.LocalRotate: tween = tr.DOLocalRotate(endValueV3, duration, optionalRotationMode); break;
                case DOTweenAnimationType.Fade:
                    isRelative = false;
                    if (target is SpriteRenderer fsr) tween = fsr.DOFade(endValueFloat, duration);
                    else if (target is Graphic fg) tween = fg.DOFade(endValueFloat, duration);
                    else if (target is CanvasGroup cg) tween = cg.DOFade(endValueFloat, duration);
                    break;
            }
            if (tween == null)
            {
                Debug.LogWarning(name + " :: DOTweenAnimation cannot build a " + animationType + " tween for a " + target.GetType().Name + " in this stand-in");
                return;
            }

            if (isFrom) { var tweener = (Tweener)tween; if (!tweener.isFrom) tweener.SetFrom(isRelative); }
            else tween.SetRelative(isRelative);
            var built = tween;
            tween.SetTarget(TweenGO).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill)
                .OnKill(() => { if (tween == built) tween = null; });
            if (easeType == Ease.INTERNAL_Custom) tween.SetEase(easeCurve); else tween.SetEase(easeType);
            if (!string.IsNullOrEmpty(id)) tween.SetId(id);
            tween.SetUpdate(isIndependentUpdate);
            if (hasOnStart) { if (onStart != null) tween.OnStart(onStart.Invoke); } else onStart = null;
            if (hasOnPlay) { if (onPlay != null) tween.OnPlay(onPlay.Invoke); } else onPlay = null;
            if (hasOnUpdate) { if (onUpdate != null) tween.OnUpdate(onUpdate.Invoke); } else onUpdate = null;
            if (hasOnStepComplete) { if (onStepComplete != null) tween.OnStepComplete(onStepComplete.Invoke); } else onStepComplete = null;
            if (hasOnComplete) { if (onComplete != null) tween.OnComplete(onComplete.Invoke); } else onComplete = null;
            if (hasOnRewind) { if (onRewind != null) tween.OnRewind(onRewind.Invoke); } else onRewind = null;
            if (autoPlay) tween.Play(); else tween.Pause();
            if (hasOnTweenCreated && onTweenCreated != null) onTweenCreated.Invoke();
        }

        public void DOPlay() => DOTween.Play(TweenGO);
        public void DOPlayBackwards() => DOTween.PlayBackwards(TweenGO);

        /// <summary>Rewinds the tweens of every DOTweenAnimation on this GameObject.</summary>
        public void DORewind()
        {
            var all = GetComponents<DOTweenAnimation>();
            for (int i = all.Length - 1; i >= 0; i--)
                if (all[i].tween != null && all[i].tween.IsInitialized()) all[i].tween.Rewind();
        }

        /// <summary>Restarts every tween of this GameObject.</summary>
        public void DORestart(bool fromHere = false)
        {
            if (tween == null) return;
            DOTween.Restart(TweenGO);
        }

        public void DOPlayById(string id) => DOTween.Play(TweenGO, id);

        /// <summary>The tween of each DOTweenAnimation on this GameObject (null for one without a tween).</summary>
        public List<Tween> GetTweens()
        {
            var list = new List<Tween>();
            foreach (var anim in GetComponents<DOTweenAnimation>()) list.Add(anim.tween);
            return list;
        }
    }
}
