// Stand-in replacement for DOTween (Demigiant), written for this project: Tween (the state of a
// tween: delay, position inside a loop, completed loops, play state, callbacks), Tweener and
// Sequence. Positions and callbacks follow DOTween's rules: a loop's position runs 0..duration,
// Yoyo loops play odd loops backwards, a Sequence places its tweens and callbacks on a timeline.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    /// <summary>A Tweener or a Sequence.</summary>
    public abstract class Tween
    {
        public float timeScale = 1;
        public bool isBackwards;
        /// <summary>Set with SetId; DOTween's static methods filter by it.</summary>
        public object id;
        /// <summary>Set by the DO shortcuts (or SetTarget); DOTween's static methods filter by it.</summary>
        public object target;
        public TweenCallback onStart, onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
        public float easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
        public float easePeriod = DOTween.defaultEasePeriod;

        public bool active { get; internal set; } = true;
        public bool isRelative { get; internal set; }
        public bool playedOnce { get; private set; }
        /// <summary>Time position within the current loop.</summary>
        public float position { get; internal set; }

        internal float duration, delay, elapsedDelay;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = DOTween.defaultLoopType;
        internal Ease easeType = DOTween.defaultEaseType;
        internal EaseFunction customEase;
        internal bool autoKill = DOTween.defaultAutoKill, isFrom, isPlaying, isComplete, startupDone, creationLocked,
            delayComplete = true, isSequenced, isIndependentUpdate;

        internal float fullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal float fullElapsed => isComplete ? fullDuration : completedLoops * duration + position;
        internal bool TargetMissing => target is UnityEngine.Object o && o == null;

        /// <summary>Reads start values and the like; false when the tween cannot run and must be killed.</summary>
        internal abstract bool Startup();
        /// <summary>Applies the current position to the target; true when the tween must be killed.</summary>
        internal abstract bool Apply(float prevPosition, int prevCompletedLoops, int newSteps, bool useInverse, UpdateMode mode);

        /// <summary>Runs a callback; in safe mode an exception in it is logged instead of thrown, as DOTween does.</summary>
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            if (!DOTween.useSafeMode) { callback(); return; }
            try { callback(); }
            catch (Exception e) { DOTween.Warn("An error inside a tween callback was silently taken care of: " + e); }
        }

        /// <summary>Places the tween at a position inside loop toCompletedLoops (DOTween's DoGoto);
        /// fires the callbacks; true when the tween must be killed.</summary>
        internal bool Goto(float toPosition, int toCompletedLoops, UpdateMode mode)
        {
            if (!startupDone && !Startup()) return true;
            if (!playedOnce && mode == UpdateMode.Update)
            {
                playedOnce = true;
                Fire(onStart);
                if (!active) return true;
                Fire(onPlay);
                if (!active) return true;
            }
            float prevPosition = position;
            int prevLoops = completedLoops;
            bool wasRewound = position <= 0 && prevLoops <= 0, wasComplete = isComplete;
            completedLoops = toCompletedLoops;
            if (loops >= 0) isComplete = completedLoops >= loops;
            int steps = 0;
            if (mode == UpdateMode.Update)
            {
                if (isBackwards)
                {
                    steps = completedLoops < prevLoops ? prevLoops - completedLoops : toPosition <= 0 && !wasRewound ? 1 : 0;
                    if (wasComplete) steps--;
                }
                else steps = completedLoops > prevLoops ? completedLoops - prevLoops : 0;
            }
            else if (this is Sequence) steps = Math.Abs(prevLoops - completedLoops);
            position = toPosition > duration || isComplete ? duration : toPosition < 0 ? 0 : toPosition;
            bool wasPlaying = isPlaying;
            if (isPlaying) isPlaying = isBackwards ? !(completedLoops == 0 && position <= 0) : !isComplete;
            bool useInverse = loopType == LoopType.Yoyo && loops != 1
                && (position < duration ? completedLoops % 2 != 0 : completedLoops % 2 == 0);
            if (Apply(prevPosition, prevLoops, steps, useInverse, mode)) return true;
            Fire(onUpdate);
            if (mode == UpdateMode.Update && position <= 0 && completedLoops <= 0 && !wasRewound) Fire(onRewind);
            if (mode == UpdateMode.Update)
                for (int i = 0; i < steps && active; i++) Fire(onStepComplete);
            if (isComplete && !wasComplete) Fire(onComplete);
            if (!isPlaying && wasPlaying && (!isComplete || !autoKill)) Fire(onPause);
            return autoKill && isComplete;
        }

        /// <summary>Goes to a time position counted over all loops (no delay).</summary>
        internal bool GotoElapsed(float elapsed, UpdateMode mode, bool andPlay = false)
        {
            bool wasPlaying = isPlaying;
            isPlaying = andPlay;
            delayComplete = true;
            elapsedDelay = delay;
            int loopsDone;
            float pos = 0;
            if (duration <= 0) loopsDone = loops < 0 ? 1 : loops;
            else Split(elapsed, out loopsDone, out pos);
            bool kill = Goto(pos, loopsDone, mode);
            if (!andPlay && wasPlaying && !kill) Fire(onPause);
            return kill;
        }

        /// <summary>One engine frame for a playing top-level tween, after its delay.</summary>
        internal bool Advance(float dt)
        {
            int toLoops;
            float toPosition = 0;
            if (duration <= 0) toLoops = isBackwards ? 0 : loops < 0 ? completedLoops + 1 : loops;
            else
            {
                float e = Snap(fullElapsed + (isBackwards ? -dt : dt));
                if (e <= 0) toLoops = 0;
                else Split(e, out toLoops, out toPosition);
            }
            return Goto(toPosition, toLoops, UpdateMode.Update);
        }

        /// <summary>Times are kept to 1e-5 s so that frame steps add up to the durations and callback
        /// times written in the code (0.02f added 15 times makes 0.3f, not 0.29999998).</summary>
        internal const float Epsilon = 1e-5f;
        internal static float Snap(float time) => (float)Math.Round(time, 5);

        /// <summary>Splits a time counted over all loops into completed loops and the position in the current one.</summary>
        void Split(float elapsed, out int loopsDone, out float pos)
        {
            if (loops >= 0 && elapsed >= fullDuration - Epsilon) { loopsDone = loops; pos = duration; return; }
            loopsDone = (int)Math.Floor((elapsed + Epsilon) / duration);
            pos = Math.Max(0, Snap(elapsed - loopsDone * duration));
        }

        // ---- Control (called by TweenExtensions and the DOTween filters; nested tweens are driven by their Sequence) ----

        bool Controllable => active && !isSequenced;

        internal bool DoPlay()
        {
            if (!Controllable || isPlaying || (isBackwards ? completedLoops == 0 && position <= 0 : isComplete)) return false;
            isPlaying = true;
            if (playedOnce && delayComplete) Fire(onPlay);
            return true;
        }

        internal bool DoPause()
        {
            if (!Controllable || !isPlaying) return false;
            isPlaying = false;
            Fire(onPause);
            return true;
        }

        internal bool DoPlayBackwards()
        {
            if (!Controllable) return false;
            if (completedLoops == 0 && position <= 0) { isBackwards = true; isPlaying = false; return false; }
            if (!isBackwards) { isBackwards = true; DoPlay(); return true; }
            return DoPlay();
        }

        internal bool DoRewind(bool includeDelay = true)
        {
            if (!Controllable) return false;
            bool wasPlaying = isPlaying, rewound = false;
            isPlaying = false;
            if (delay > 0)
            {
                rewound = includeDelay ? elapsedDelay > 0 : elapsedDelay < delay;
                elapsedDelay = includeDelay ? 0 : delay;
                delayComplete = !includeDelay;
            }
            if (position > 0 || completedLoops > 0 || !startupDone)
            {
                rewound = true;
                if (Goto(0, 0, UpdateMode.Goto)) { TweenManager.Despawn(this); return true; }
                if (wasPlaying) Fire(onPause);
            }
            if (rewound) Fire(onRewind);
            return rewound;
        }

        internal bool DoRestart(bool includeDelay = true, float changeDelayTo = -1)
        {
            if (!Controllable) return false;
            bool wasPaused = !isPlaying;
            isBackwards = false;
            if (changeDelayTo >= 0 && this is Tweener) delay = changeDelayTo;
            DoRewind(includeDelay);
            if (!active) return false;
            isPlaying = true;
            if (wasPaused && playedOnce && delayComplete) Fire(onPlay);
            return true;
        }

        internal bool DoComplete(bool withCallbacks = false)
        {
            if (!Controllable || loops < 0 || isComplete) return false;
            bool kill = Goto(duration, loops, withCallbacks ? UpdateMode.Update : UpdateMode.Goto);
            isPlaying = false;
            if (kill || autoKill) TweenManager.Despawn(this);
            return true;
        }

        internal void DoKill(bool complete)
        {
            if (!Controllable) return;
            if (complete) DoComplete();
            TweenManager.Despawn(this);
        }

        internal void DoForceInit()
        {
            if (!Controllable || startupDone) return;
            if (!Startup()) TweenManager.Despawn(this);
        }
    }

    /// <summary>A tween of one value (DOTween's Tweener); TweenerCore does the work.</summary>
    public abstract class Tweener : Tween
    {
        internal bool hasManuallySetStartValue;

        internal Tweener() { TweenManager.AddActiveTween(this); }

        /// <summary>Makes the current value the end and the given end the start, and applies it now.</summary>
        internal abstract void SetFrom(bool relative);
    }

    /// <summary>Tweens and callbacks placed on one timeline and played as a group.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item { public float start, end; public Tween tween; public TweenCallback callback; }

        readonly List<Item> items = new List<Item>();
        internal readonly List<Tween> sequencedTweens = new List<Tween>();
        float lastTweenInsertTime;

        internal Sequence()
        {
            easeType = Ease.Linear;
            isPlaying = DOTween.defaultAutoPlay == AutoPlay.All || DOTween.defaultAutoPlay == AutoPlay.AutoPlaySequences;
            TweenManager.AddActiveTween(this);
        }

        internal bool CanAdd(Tween t)
        {
            if (!active || creationLocked) return false;
            if (t == null || !t.active || t.isSequenced || t == this)
            {
                DOTween.Warn("Sequence: the tween to add is null, killed, already nested or the Sequence itself; it was not added");
                return false;
            }
            return true;
        }

        internal void DoInsert(float atPosition, Tween t)
        {
            TweenManager.RemoveActiveTween(t);
            atPosition += t.delay;
            lastTweenInsertTime = atPosition;
            t.isSequenced = t.creationLocked = true;
            if (t.loops < 0) t.loops = 1;
            t.autoKill = false;
            t.delay = t.elapsedDelay = 0;
            t.delayComplete = true;
            var item = new Item { start = atPosition, end = atPosition + t.duration * t.loops, tween = t };
            if (item.end > duration) duration = item.end;
            items.Add(item);
            sequencedTweens.Add(t);
        }

        internal float LastInsertTime => lastTweenInsertTime;

        internal void DoAppendInterval(float interval) { duration += interval; }
        internal void DoPrependInterval(float interval) { Shift(interval); }

        void Shift(float by)
        {
            duration += by;
            foreach (var it in items) { it.start += by; it.end += by; }
        }

        internal void DoInsertCallback(float atPosition, TweenCallback callback)
        {
            items.Add(new Item { start = atPosition, end = atPosition, callback = callback });
            if (duration < atPosition) duration = atPosition;
        }

        internal override bool Startup()
        {
            if (items.Count == 0 && onStart == null && onPlay == null && onUpdate == null && onStepComplete == null
                && onComplete == null && onKill == null && onPause == null && onRewind == null) return false;
            startupDone = true;
            var sorted = new List<Item>(items);
            items.Clear();
            items.AddRange(System.Linq.Enumerable.OrderBy(sorted, i => i.start)); // stable: equal starts keep insertion order
            return true;
        }

        float Eased(float pos) => easeType == Ease.Linear ? pos
            : duration * EaseManager.Evaluate(easeType, customEase, pos, duration, easeOvershootOrAmplitude, easePeriod);

        internal override bool Apply(float prevPosition, int prevLoops, int steps, bool useInverse, UpdateMode mode)
        {
            float prev = Eased(prevPosition), now = Eased(position), to = 0;
            bool prevInverse = loopType == LoopType.Yoyo && (prev < duration ? prevLoops % 2 != 0 : prevLoops % 2 == 0);
            if (isBackwards) prevInverse = !prevInverse;
            if (steps > 0)
            {
                if (mode == UpdateMode.Update)
                {
                    // Runs to the end of each loop cycle completed since the last update.
                    int expectLoops = completedLoops;
                    float expectPosition = position, from = prev;
                    for (int i = 0; i < steps; i++)
                    {
                        if (i > 0) from = to;
                        else if (prevInverse && !isBackwards) from = duration - from;
                        to = prevInverse ? 0 : duration;
                        if (ApplyCycle(from, to, mode, useInverse, prevInverse)) return true;
                        if (loopType == LoopType.Yoyo) prevInverse = !prevInverse;
                    }
                    if (expectLoops != completedLoops || Math.Abs(expectPosition - position) > float.Epsilon) return !active;
                }
                else
                {
                    if (loopType == LoopType.Yoyo && steps % 2 != 0) { prevInverse = !prevInverse; prev = duration - prev; }
                    steps = 0;
                }
            }
            if (steps > 0 && isComplete) return false;
            float start;
            if (steps > 0)
            {
                start = useInverse ? duration : 0;
                // A new Restart loop: everything back to its start first.
                if (loopType == LoopType.Restart && to > 0) ApplyCycle(duration, 0, UpdateMode.Goto, false, false);
            }
            else start = useInverse ? duration - prev : prev;
            return ApplyCycle(start, useInverse ? duration - now : now, mode, useInverse, prevInverse);
        }

        bool ApplyCycle(float from, float to, UpdateMode mode, bool useInverse, bool prevInverse)
        {
            bool back = to < from;
            int n = items.Count;
            for (int k = 0; k < n; k++)
            {
                if (!active) return true;
                var it = items[back ? n - 1 - k : k];
                if (back ? it.end < to || it.start > from : it.start > to || it.end < from) continue;
                if (it.tween == null)
                {
                    if (mode != UpdateMode.Update) continue;
                    bool fire = back
                        ? prevInverse && it.start < from
                        : (!isBackwards && !useInverse && !prevInverse || isBackwards && useInverse && !prevInverse)
                          && (it.start > from || from <= 0 && (to > 0 || duration <= 0)); // a callback at 0 fires on the first real step
                    if (fire) Fire(it.callback);
                    continue;
                }
                var t = it.tween;
                if (!t.active || back && !t.startupDone) continue;
                t.isBackwards = back;
                // A nested tween that fails (its target destroyed) is dropped; the Sequence goes on.
                if (t.GotoElapsed(Math.Max(0, to - it.start), mode)) TweenManager.Despawn(t);
            }
            return !active;
        }
    }
}

namespace DG.Tweening.Core
{
    using DG.Tweening.Plugins.Core;
    using DG.Tweening.Plugins.Options;

    /// <summary>A tween of a T1 value through getter and setter, computed as T2 by its plugin.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        public T2 startValue, endValue, changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal readonly ABSTweenPlugin<T1, T2, TPlugOptions> tweenPlugin;

        internal TweenerCore(ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
        {
            tweenPlugin = plugin;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration < 0 ? 0 : duration;
            isPlaying = DOTween.defaultAutoPlay == AutoPlay.All || DOTween.defaultAutoPlay == AutoPlay.AutoPlayTweeners;
        }

        bool Safely(Action action, string what)
        {
            if (!DOTween.useSafeMode) { action(); return true; }
            try { action(); return true; }
            catch (Exception e) { DOTween.Warn("Tween " + what + " failed, the tween is killed (target or field missing): " + e.Message); return false; }
        }

        internal override bool Startup()
        {
            startupDone = true;
            if (TargetMissing) return false;
            return Safely(() =>
            {
                if (!hasManuallySetStartValue) startValue = tweenPlugin.ConvertToStartValue(this, getter());
                if (isRelative && !isFrom) tweenPlugin.SetRelativeEndValue(this);
                tweenPlugin.SetChangeValue(this);
            }, "startup");
        }

        internal override bool Apply(float prevPosition, int prevLoops, int steps, bool useInverse, UpdateMode mode)
        {
            if (TargetMissing) return true;
            float pos = useInverse ? duration - position : position;
            float eased = EaseManager.Evaluate(easeType, customEase, pos, duration, easeOvershootOrAmplitude, easePeriod);
            int increments = loopType == LoopType.Incremental ? (isComplete ? completedLoops - 1 : completedLoops) : 0;
            return !Safely(() => tweenPlugin.EvaluateAndApply(this, increments, eased), "update");
        }

        internal override void SetFrom(bool relative)
        {
            isFrom = true;
            if (!TargetMissing) Safely(() => tweenPlugin.SetFrom(this, relative), "From");
            hasManuallySetStartValue = true;
        }

        bool Convert(object value, out T2 result)
        {
            if (value is T2 v) { result = v; return true; }
            result = default;
            DOTween.Warn("ChangeValue: a " + (value?.GetType().Name ?? "null") + " was given where the tween needs a " + typeof(T2).Name);
            return false;
        }

        public Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            // A tween nested in a Sequence is left unchanged here without any message, unlike
            // DOTween, which logs an error for it.
            if (!active || isSequenced || !Convert(newStartValue, out T2 v)) return this;
            return ChangeValues(v, endValue, newDuration, false);
        }

        Tweener ChangeValues(T2 start, T2 end, float newDuration, bool setEnd)
        {
            hasManuallySetStartValue = true;
            startValue = start;
            if (setEnd) endValue = end;
            if (newDuration > 0) duration = newDuration;
            if (startupDone) tweenPlugin.SetChangeValue(this);
            // Back to the start, where the new start value is applied at once (DOTween rewinds too).
            if (Goto(0, 0, UpdateMode.Goto)) TweenManager.Despawn(this);
            return this;
        }
    }
}
