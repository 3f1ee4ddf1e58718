// Stand-in replacement for DOTween (Demigiant), written for this project: the DOTween static class
// (settings, Sequence/To creation, the target/id filters, TweensByTarget, IsTweening) and the tween
// manager, which advances every playing tween once per engine frame from UnityEngine.Host.Tick.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>Keeps the top-level tweens (nested ones are driven by their Sequence) and updates them.</summary>
    internal static class TweenManager
    {
        internal static readonly List<Tween> activeTweens = new List<Tween>();
        internal static readonly FloatPlugin floatPlugin = new FloatPlugin();
        internal static readonly Vector2Plugin vector2Plugin = new Vector2Plugin();
        internal static readonly Vector3Plugin vector3Plugin = new Vector3Plugin();
        internal static readonly ColorPlugin colorPlugin = new ColorPlugin();
        internal static readonly QuaternionPlugin quaternionPlugin = new QuaternionPlugin();
        static bool hooked;

        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Host.Tick += Update;
            Host.Cleared += () => DOTween.Clear();
        }

        internal static void AddActiveTween(Tween t) { Hook(); activeTweens.Add(t); }
        internal static void RemoveActiveTween(Tween t) { activeTweens.Remove(t); }

        /// <summary>Kills a tween (and the tweens nested in it), calling OnKill unless told not to.</summary>
        internal static void Despawn(Tween t, bool withCallbacks = true)
        {
            if (!t.active) return;
            t.active = false;
            t.isPlaying = false;
            activeTweens.Remove(t);
            if (withCallbacks) Tween.Fire(t.onKill);
            if (t is Sequence s) foreach (var nested in s.sequencedTweens) Despawn(nested, withCallbacks);
        }

        /// <summary>One engine frame: tweens created during it (callbacks included) start on the next one.</summary>
        static void Update()
        {
            float dt = Time.deltaTime * DOTween.timeScale, unscaledDt = Time.unscaledDeltaTime * DOTween.timeScale;
            foreach (var t in activeTweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetMissing) { Despawn(t); continue; } // safe mode: a destroyed target kills its tweens
                if (!t.isPlaying) continue;
                t.creationLocked = true;
                float d = (t.isIndependentUpdate ? unscaledDt : dt) * t.timeScale;
                if (!t.delayComplete)
                {
                    t.elapsedDelay = Tween.Snap(t.elapsedDelay + d);
                    if (t.elapsedDelay < t.delay) continue;
                    d = t.elapsedDelay - t.delay;
                    t.elapsedDelay = t.delay;
                    t.delayComplete = true;
                    if (t.playedOnce) Tween.Fire(t.onPlay);
                    if (!t.active || !t.isPlaying) continue;
                }
                if (!t.startupDone && !t.Startup()) { Despawn(t); continue; }
                if (t.Advance(d)) Despawn(t);
            }
        }
    }
}

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Exceptions in callbacks and missing targets are logged and the tween killed, not thrown.</summary>
        public static bool useSafeMode = true;
        public static LogBehaviour logBehaviour = LogBehaviour.Default;
        public static float timeScale = 1;
        public static bool defaultAutoKill = true;
        public static AutoPlay defaultAutoPlay = AutoPlay.All;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod = 0;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool defaultRecyclable;

        internal static void Warn(string message) { if (logBehaviour != LogBehaviour.ErrorsOnly) Debug.LogWarning("DOTween: " + message); }
        internal static void Verbose(string message) { if (logBehaviour == LogBehaviour.Verbose) Debug.LogWarning("DOTween: " + message); }

        /// <summary>
        /// Has no members, so the value DOTween.Init returns offers nothing to chain in this stub,
        /// whereas DOTween's IDOTweenInit has SetCapacity for sizing its tween pools.
        /// </summary>
        sealed class Initializer : IDOTweenInit
        {
        }

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            // The flag is only stored here: Sequence() and To() always build a new tween. DOTween,
            // by contrast, puts killed recyclable tweens in pools and reuses them.
            if (recycleAllByDefault.HasValue) defaultRecyclable = recycleAllByDefault.Value;
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
            TweenManager.Hook();
            return new Initializer();
        }

        // ---- Creation ----

        public static Sequence Sequence() => new Sequence();

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float, float, FloatOptions>(TweenManager.floatPlugin, getter, setter, endValue, duration);
        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => new TweenerCore<Vector2, Vector2, VectorOptions>(TweenManager.vector2Plugin, getter, setter, endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(TweenManager.vector3Plugin, getter, setter, endValue, duration);
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => new TweenerCore<Color, Color, ColorOptions>(TweenManager.colorPlugin, getter, setter, endValue, duration);
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
            => new TweenerCore<Quaternion, Vector3, QuaternionOptions>(TweenManager.quaternionPlugin, getter, setter, endValue, duration);

        /// <summary>Tweens only the alpha of a color.</summary>
        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            var t = To(getter, setter, new Color(0, 0, 0, endValue), duration);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        // ---- Filters (top-level tweens; a target or an id) ----

        static bool Is(Tween t, object targetOrId) => targetOrId != null && (targetOrId.Equals(t.id) || targetOrId.Equals(t.target));
        static bool Is(Tween t, object target, object id) => target != null && id != null && target.Equals(t.target) && id.Equals(t.id);

        static int Each(Func<Tween, bool> match, Func<Tween, bool> operation)
        {
            int n = 0;
            foreach (var t in TweenManager.activeTweens.ToArray())
                if (t.active && match(t) && operation(t)) n++;
            return n;
        }

        static List<Tween> List(Func<Tween, bool> match)
        {
            var list = new List<Tween>();
            foreach (var t in TweenManager.activeTweens) if (t.active && match(t)) list.Add(t);
            return list.Count > 0 ? list : null;
        }

        static bool KillOne(Tween t, bool complete) { t.DoKill(complete); return true; }

        public static int Kill(object targetOrId, bool complete = false) => Each(t => Is(t, targetOrId), t => KillOne(t, complete));

        /// <summary>Kills every tween without callbacks (the host calls it when it clears all objects).</summary>
        public static void Clear(bool destroy = false)
        {
            // The destroy argument is ignored in this stub, and no pools or capacities are reset.
            // In DOTween, Clear also empties its tween pools, and true also destroys DOTween's own
            // GameObject and resets its initialization and default settings.
            foreach (var t in TweenManager.activeTweens.ToArray()) TweenManager.Despawn(t, false);
        }

        public static int Play(object targetOrId) => Each(t => Is(t, targetOrId), t => t.DoPlay());
        public static int Play(object target, object id) => Each(t => Is(t, target, id), t => t.DoPlay());
        public static int PlayBackwards(object targetOrId) => Each(t => Is(t, targetOrId), t => t.DoPlayBackwards());
        public static int Restart(object targetOrId, bool includeDelay = true, float changeDelayTo = -1)
            => Each(t => Is(t, targetOrId), t => t.DoRestart(includeDelay, changeDelayTo));

        /// <summary>True if a live tween has this target or id (a completed tween about to be auto-killed does not count).</summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
            => Each(t => Is(t, targetOrId) && (!t.isComplete || !t.autoKill) && (!alsoCheckIfIsPlaying || t.isPlaying), t => true) > 0;

        /// <summary>The live tweens with this target, or null when there are none.</summary>
        public static List<Tween> TweensByTarget(object target, bool playingOnly = false) => List(t => target != null && target.Equals(t.target) && (!playingOnly || t.isPlaying));
    }
}
