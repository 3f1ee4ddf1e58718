// Stand-in replacement for DOTween (Demigiant), written for this project: the chained settings
// (SetEase, SetLoops, OnComplete ..., the Sequence builders Append/Join/Insert ...) and the
// controls (Play, Pause, Restart, Rewind, Complete, Kill ...) as DOTween's extension methods.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        static bool Settable<T>(T t) where T : Tween => t != null && t.active;
        static bool Unlocked<T>(T t) where T : Tween => t != null && t.active && !t.creationLocked;

        public static T SetAutoKill<T>(this T t) where T : Tween => SetAutoKill(t, true);
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (Unlocked(t)) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween { if (Settable(t)) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (Settable(t)) t.target = target; return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween => SetLoops(t, loops, t == null ? LoopType.Restart : t.loopType);
        /// <summary>-1 loops for ever (once inside a Sequence); 0 counts as 1.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!Unlocked(t)) return t;
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (!Settable(t)) return t;
            t.easeType = ease;
            t.customEase = null;
            return t;
        }
        /// <summary>The curve's time runs over the tween's duration, scaled to the curve's last key.</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (!Settable(t) || animCurve == null) return t;
            return SetEase(t, (time, duration, o, p) =>
            {
                var keys = animCurve.keys;
                float length = keys != null && keys.Length > 0 ? keys[keys.Length - 1].time : 1;
                return animCurve.Evaluate(duration > 0 ? time / duration * length : length);
            });
        }
        public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween
        {
            if (!Settable(t)) return t;
            t.easeType = customEase == null ? DOTween.defaultEaseType : Ease.INTERNAL_Custom;
            t.customEase = customEase;
            return t;
        }

        /// <summary>Independent update runs on unscaled time; every update type runs on the engine's one tick.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (Settable(t)) t.isIndependentUpdate = isIndependentUpdate; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!Unlocked(t)) return t;
            t.delay = delay < 0 ? 0 : delay;
            t.elapsedDelay = 0;
            t.delayComplete = t.delay <= 0;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween => SetRelative(t, true);
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            if (Unlocked(t) && !t.isFrom && !(t is Sequence)) t.isRelative = isRelative;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (Settable(t)) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (Settable(t)) t.onPlay = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (Settable(t)) t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (Settable(t)) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (Settable(t)) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Settable(t)) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (Settable(t)) t.onKill = action; return t; }

        /// <summary>Plays the tween from the given value to the current one; the target takes the given value at once.</summary>
        public static TweenerCore<T1, T2, TPlugOptions> From<T1, T2, TPlugOptions>(this TweenerCore<T1, T2, TPlugOptions> t, bool isRelative = false)
            where TPlugOptions : struct, IPlugOptions
        {
            if (Unlocked(t) && !t.isFrom) t.SetFrom(isRelative);
            return t;
        }

        // ---- Sequences ----

        public static Sequence Append(this Sequence s, Tween t) { if (s != null && s.CanAdd(t)) s.DoInsert(s.duration, t); return s; }
        /// <summary>Inserts at the position of the last tween appended, prepended or inserted.</summary>
        public static Sequence Join(this Sequence s, Tween t) { if (s != null && s.CanAdd(t)) s.DoInsert(s.LastInsertTime, t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { if (s != null && s.CanAdd(t)) s.DoInsert(atPosition, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { if (Unlocked(s)) s.DoAppendInterval(interval); return s; }
        public static Sequence PrependInterval(this Sequence s, float interval) { if (Unlocked(s)) s.DoPrependInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { if (Unlocked(s) && callback != null) s.DoInsertCallback(s.duration, callback); return s; }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { if (Unlocked(s) && callback != null) s.DoInsertCallback(atPosition, callback); return s; }
    }

    public static class TweenExtensions
    {
        static bool Valid(Tween t)
        {
            if (t == null) { DOTween.Verbose("a null tween was given" + Environment.StackTrace); return false; }
            if (!t.active) { DOTween.Verbose("this tween has been killed and is now invalid"); return false; }
            if (t.isSequenced) { DOTween.Verbose("a tween nested in a Sequence is controlled by its Sequence"); return false; }
            return true;
        }

        public static T Play<T>(this T t) where T : Tween { if (Valid(t)) t.DoPlay(); return t; }
        public static T Pause<T>(this T t) where T : Tween { if (Valid(t)) t.DoPause(); return t; }
        public static void PlayBackwards(this Tween t) { if (Valid(t)) t.DoPlayBackwards(); }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1) { if (Valid(t)) t.DoRestart(includeDelay, changeDelayTo); }
        public static void Rewind(this Tween t, bool includeDelay = true) { if (Valid(t)) t.DoRewind(includeDelay); }
        public static void Complete(this Tween t) => Complete(t, false);
        public static void Complete(this Tween t, bool withCallbacks) { if (Valid(t)) t.DoComplete(withCallbacks); }
        public static void Kill(this Tween t, bool complete = false) { if (Valid(t)) t.DoKill(complete); }
        /// <summary>Reads the start values now instead of when the tween first plays.</summary>
        public static void ForceInit(this Tween t) { if (Valid(t)) t.DoForceInit(); }

        public static bool IsActive(this Tween t) => t != null && t.active;
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.isPlaying;
        public static bool IsInitialized(this Tween t) => t != null && t.active && t.startupDone;
    }
}
