// Stand-in replacement for DOTween (Demigiant), written for this project: DOTween Pro's
// DOTweenAnimation component (ABSAnimationComponent in DG.Tweening.Core). It builds its tween in
// Awake (Start when Awake could not) from its inspector settings, with the GameObject as the
// tween's target, and plays, pauses, restarts ... every tween of that GameObject, or those with an id.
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
        public UpdateType updateType;
        public bool hasOnStart, hasOnPlay, hasOnUpdate, hasOnStepComplete, hasOnComplete, hasOnTweenCreated, hasOnRewind;
        public UnityEvent onStart = new UnityEvent(), onPlay = new UnityEvent(), onUpdate = new UnityEvent(),
            onStepComplete = new UnityEvent(), onComplete = new UnityEvent(), onTweenCreated = new UnityEvent(), onRewind = new UnityEvent();
        /// <summary>The tween built from the settings; null before it is built and once it is killed.</summary>
        [NonSerialized] public Tween tween;

        public abstract void DOPlay();
        public abstract void DOPlayBackwards();
        public abstract void DOPlayForward();
        public abstract void DOPause();
        public abstract void DOTogglePause();
        public abstract void DORewind();
        public abstract void DORestart(bool fromHere = false);
        public abstract void DOComplete();
        public abstract void DOKill();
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
        public TargetType targetType, forcedTargetType;
        public bool autoPlay = true;
        public bool useTargetAsV3;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Vector2 endValueV2;
        public Color endValueColor = new Color(1, 1, 1, 1);
        public string endValueString = "";
        public Rect endValueRect;
        public Transform endValueTransform;
        public bool optionalBool0;
        public float optionalFloat0;
        public int optionalInt0;
        public RotateMode optionalRotationMode;
        public string optionalString;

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
                case DOTweenAnimationType.Color:
                    return (Component)go.GetComponent<SpriteRenderer>() ?? go.GetComponent<Graphic>();
                case DOTweenAnimationType.Fade:
                    return (Component)go.GetComponent<SpriteRenderer>() ?? (Component)go.GetComponent<Graphic>() ?? go.GetComponent<CanvasGroup>();
                case DOTweenAnimationType.CameraAspect: case DOTweenAnimationType.CameraBackgroundColor: case DOTweenAnimationType.CameraFieldOfView:
                case DOTweenAnimationType.CameraOrthoSize: case DOTweenAnimationType.CameraPixelRect: case DOTweenAnimationType.CameraRect:
                    return go.GetComponent<Camera>();
                default: return go.transform;
            }
        }

        public static TargetType TypeToDOTargetType(Type t)
        {
            if (typeof(RectTransform).IsAssignableFrom(t)) return TargetType.RectTransform;
            if (typeof(Transform).IsAssignableFrom(t)) return TargetType.Transform;
            if (typeof(SpriteRenderer).IsAssignableFrom(t)) return TargetType.SpriteRenderer;
            if (typeof(Text).IsAssignableFrom(t)) return TargetType.Text;
            if (typeof(Graphic).IsAssignableFrom(t)) return TargetType.Image;
            if (typeof(CanvasGroup).IsAssignableFrom(t)) return TargetType.CanvasGroup;
            if (typeof(Camera).IsAssignableFrom(t)) return TargetType.Camera;
            return TargetType.Unset;
        }

        /// <summary>Builds the tween from the settings (killing none), and plays or pauses it per autoPlay.</summary>
        public void CreateTween()
        {
            if (animationType == DOTweenAnimationType.None) return;
            if (target == null) target = FindTarget(targetIsSelf || targetGO == null ? gameObject : targetGO);
            if (target == null) { Debug.LogWarning(name + " :: DOTweenAnimation has no target for a " + animationType + " tween"); return; }
            if (forcedTargetType != TargetType.Unset) targetType = forcedTargetType;
            if (targetType == TargetType.Unset) targetType = TypeToDOTargetType(target.GetType());
            Transform tr = target.transform;
            tween = null;
            switch (animationType)
            {
                case DOTweenAnimationType.Move:
                    if (useTargetAsV3)
                    {
                        isRelative = false;
                        tween = tr.DOMove(endValueTransform != null ? endValueTransform.position : Vector3.zero, duration, optionalBool0);
                    }
                    else if (target is RectTransform rt) tween = rt.DOAnchorPos3D(endValueV3, duration, optionalBool0);
                    else tween = tr.DOMove(endValueV3, duration, optionalBool0);
                    break;
                case DOTweenAnimationType.LocalMove: tween = tr.DOLocalMove(endValueV3, duration, optionalBool0); break;
                case DOTweenAnimationType.Rotate: tween = tr.DORotate(endValueV3, duration, optionalRotationMode); break;
                case DOTweenAnimationType.LocalRotate: tween = tr.DOLocalRotate(endValueV3, duration, optionalRotationMode); break;
                case DOTweenAnimationType.Scale:
                    tween = tr.DOScale(optionalBool0 ? new Vector3(endValueFloat, endValueFloat, endValueFloat) : endValueV3, duration);
                    break;
                case DOTweenAnimationType.UIWidthHeight:
                    if (tr is RectTransform size) tween = size.DOSizeDelta(optionalBool0 ? new Vector2(endValueFloat, endValueFloat) : endValueV2, duration);
                    break;
                case DOTweenAnimationType.Color:
                    isRelative = false;
                    if (target is SpriteRenderer sr) tween = sr.DOColor(endValueColor, duration);
                    else if (target is Graphic g) tween = g.DOColor(endValueColor, duration);
                    break;
                case DOTweenAnimationType.Fade:
                    isRelative = false;
                    if (target is SpriteRenderer fsr) tween = fsr.DOFade(endValueFloat, duration);
                    else if (target is Graphic fg) tween = fg.DOFade(endValueFloat, duration);
                    else if (target is CanvasGroup cg) tween = cg.DOFade(endValueFloat, duration);
                    break;
                case DOTweenAnimationType.CameraOrthoSize: if (target is Camera ortho) tween = ortho.DOOrthoSize(endValueFloat, duration); break;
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

        public override void DOPlay() => DOTween.Play(TweenGO);
        public override void DOPlayBackwards() => DOTween.PlayBackwards(TweenGO);
        public override void DOPlayForward() => DOTween.PlayForward(TweenGO);
        public override void DOPause() => DOTween.Pause(TweenGO);
        public override void DOTogglePause() => DOTween.TogglePause(TweenGO);
        public override void DOComplete() => DOTween.Complete(TweenGO);

        /// <summary>Rewinds the tweens of every DOTweenAnimation on this GameObject.</summary>
        public override void DORewind()
        {
            var all = GetComponents<DOTweenAnimation>();
            for (int i = all.Length - 1; i >= 0; i--)
                if (all[i].tween != null && all[i].tween.IsInitialized()) all[i].tween.Rewind();
        }

        /// <summary>Restarts every tween of this GameObject; fromHere re-bases a relative move on the current position.</summary>
        public override void DORestart(bool fromHere = false)
        {
            if (tween == null) return;
            if (fromHere && isRelative && tween is Tweener t)
            {
                if (animationType == DOTweenAnimationType.Move) t.ChangeEndValue(target.transform.position + endValueV3, true);
                else if (animationType == DOTweenAnimationType.LocalMove) t.ChangeEndValue(target.transform.localPosition + endValueV3, true);
            }
            DOTween.Restart(TweenGO);
        }

        public override void DOKill()
        {
            DOTween.Kill(TweenGO);
            tween = null;
        }

        public void DOPlayById(string id) => DOTween.Play(TweenGO, id);
        public void DOPlayBackwardsById(string id) => DOTween.PlayBackwards(TweenGO, id);
        public void DOPlayForwardById(string id) => DOTween.PlayForward(TweenGO, id);
        public void DORestartById(string id) { DOTween.Restart(TweenGO, id); }
        public void DOKillById(string id) => DOTween.Kill(TweenGO, id);

        /// <summary>The tween of each DOTweenAnimation on this GameObject (null for one without a tween).</summary>
        public List<Tween> GetTweens()
        {
            var list = new List<Tween>();
            foreach (var anim in GetComponents<DOTweenAnimation>()) list.Add(anim.tween);
            return list;
        }
    }
}
