// Stand-in replacement for DOTween (Demigiant), written for this project: the DO shortcuts that
// tween an engine object's property (Transform, RectTransform, UI Graphic/Image/Text, CanvasGroup,
// SpriteRenderer, AudioSource) and the per-target control DOKill.
// Each tween's target is the object, so DOTween.Kill(target), TweensByTarget and DOKill find it.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using V2Tween = DG.Tweening.Core.TweenerCore<UnityEngine.Vector2, UnityEngine.Vector2, DG.Tweening.Plugins.Options.VectorOptions>;
using V3Tween = DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, UnityEngine.Vector3, DG.Tweening.Plugins.Options.VectorOptions>;
using FTween = DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>;
using CTween = DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>;
using QTween = DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Vector3, DG.Tweening.Plugins.Options.QuaternionOptions>;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static V3Tween V3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter,
            Vector3 endValue, float duration, bool snapping, AxisConstraint axis = AxisConstraint.None)
        {
            var t = DOTween.To(getter, setter, endValue, duration);
            t.plugOptions.snapping = snapping;
            t.plugOptions.axisConstraint = axis;
            t.target = target;
            return t;
        }

        internal static FTween F(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var t = DOTween.To(getter, setter, endValue, duration);
            t.target = target;
            return t;
        }

        internal static CTween C(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            var t = DOTween.To(getter, setter, endValue, duration);
            t.target = target;
            return t;
        }

        internal static CTween Alpha(object target, DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            var t = DOTween.ToAlpha(getter, setter, endValue, duration);
            t.target = target;
            return t;
        }

        static QTween Rot(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            var t = local ? DOTween.To(() => target.localRotation, x => target.localRotation = x, endValue, duration)
                          : DOTween.To(() => target.rotation, x => target.rotation = x, endValue, duration);
            t.plugOptions.rotateMode = mode;
            t.target = target;
            return t;
        }

        // ---- Transform ----

        public static V3Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.position, x => target.position = x, endValue, duration, snapping);
        public static V3Tween DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => V3(target, () => target.position, x => target.position = x, new Vector3(endValue, 0, 0), duration, snapping, AxisConstraint.X);
        public static V3Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, snapping);
        public static V3Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => V3(target, () => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0, 0), duration, snapping, AxisConstraint.X);
        public static V3Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => V3(target, () => target.localPosition, x => target.localPosition = x, new Vector3(0, endValue, 0), duration, snapping, AxisConstraint.Y);
        public static QTween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rot(target, false, endValue, duration, mode);
        public static QTween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rot(target, true, endValue, duration, mode);
        public static V3Tween DOScale(this Transform target, Vector3 endValue, float duration)
            => V3(target, () => target.localScale, x => target.localScale = x, endValue, duration, false);
        public static V3Tween DOScale(this Transform target, float endValue, float duration)
            => V3(target, () => target.localScale, x => target.localScale = x, new Vector3(endValue, endValue, endValue), duration, false);

        // ---- SpriteRenderer, AudioSource ----

        public static CTween DOColor(this SpriteRenderer target, Color endValue, float duration)
            => C(target, () => target.color, x => target.color = x, endValue, duration);
        public static CTween DOFade(this SpriteRenderer target, float endValue, float duration)
            => Alpha(target, () => target.color, x => target.color = x, endValue, duration);
        public static FTween DOFade(this AudioSource target, float endValue, float duration)
            => F(target, () => target.volume, x => target.volume = x, endValue < 0 ? 0 : endValue > 1 ? 1 : endValue, duration);

        // ---- Controls of every tween with this target ----

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    /// <summary>The UI shortcuts (DOTween's 4.6 module).</summary>
    public static class ShortcutExtensions46
    {
        public static FTween DOFade(this CanvasGroup target, float endValue, float duration)
            => ShortcutExtensions.F(target, () => target.alpha, x => target.alpha = x, endValue, duration);
        public static CTween DOColor(this Graphic target, Color endValue, float duration)
            => ShortcutExtensions.C(target, () => target.color, x => target.color = x, endValue, duration);
        public static CTween DOFade(this Graphic target, float endValue, float duration)
            => ShortcutExtensions.Alpha(target, () => target.color, x => target.color = x, endValue, duration);

        public static V2Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => V2(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, snapping);
        public static V2Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => V2(target, () => target.sizeDelta, x => target.sizeDelta = x, endValue, duration, snapping);

        static V2Tween V2(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter,
            Vector2 endValue, float duration, bool snapping, AxisConstraint axis = AxisConstraint.None)
        {
            var t = DOTween.To(getter, setter, endValue, duration);
            t.plugOptions.snapping = snapping;
            t.plugOptions.axisConstraint = axis;
            t.target = target;
            return t;
        }
    }
}
