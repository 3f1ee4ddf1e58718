// Stand-in replacement for DOTween (Demigiant), written for this project: the plugin options and
// the plugins that compute a tween's value (float, Vector2, Vector3, Color, rotation).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions { }

    public struct FloatOptions : IPlugOptions { public bool snapping; }
    public struct VectorOptions : IPlugOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
    }
    public struct ColorOptions : IPlugOptions { public bool alphaOnly; }
    public struct QuaternionOptions : IPlugOptions
    {
        public RotateMode rotateMode;
    }
}

namespace DG.Tweening.Plugins.Core
{
    /// <summary>Computes a tween's values: T1 is the target's type, T2 the type the tween runs in.</summary>
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct, IPlugOptions
    {
        public abstract T2 ConvertToStartValue(TweenerCore<T1, T2, TPlugOptions> t, T1 value);
        protected abstract T2 Add(T2 a, T2 b);
        protected abstract T2 Subtract(T2 a, T2 b);
        protected abstract T2 Multiply(T2 a, float f);
        /// <summary>Writes a value in tween units to the target, honouring the options.</summary>
        protected abstract void Write(TweenerCore<T1, T2, TPlugOptions> t, T2 value);

        public virtual void SetRelativeEndValue(TweenerCore<T1, T2, TPlugOptions> t) { t.endValue = Add(t.startValue, t.endValue); }
        public virtual void SetChangeValue(TweenerCore<T1, T2, TPlugOptions> t) { t.changeValue = Subtract(t.endValue, t.startValue); }

        public virtual void SetFrom(TweenerCore<T1, T2, TPlugOptions> t, bool isRelative)
        {
            T2 from = t.endValue;
            t.endValue = ConvertToStartValue(t, t.getter());
            t.startValue = isRelative ? Add(t.endValue, from) : from;
            Write(t, t.startValue);
        }

        /// <summary>Sets the value for an eased factor; increments is the number of Incremental loops done.</summary>
        public virtual void EvaluateAndApply(TweenerCore<T1, T2, TPlugOptions> t, int increments, float easedFactor)
        {
            T2 start = increments > 0 ? Add(t.startValue, Multiply(t.changeValue, increments)) : t.startValue;
            Write(t, Add(start, Multiply(t.changeValue, easedFactor)));
        }
    }
}

namespace DG.Tweening.Plugins
{
    public class FloatPlugin : ABSTweenPlugin<float, float, FloatOptions>
    {
        public override float ConvertToStartValue(TweenerCore<float, float, FloatOptions> t, float value) => value;
        protected override float Add(float a, float b) => a + b;
        protected override float Subtract(float a, float b) => a - b;
        protected override float Multiply(float a, float f) => a * f;
        protected override void Write(TweenerCore<float, float, FloatOptions> t, float v) => t.setter(t.plugOptions.snapping ? (float)Math.Round(v) : v);
    }

    public class Vector2Plugin : ABSTweenPlugin<Vector2, Vector2, VectorOptions>
    {
        public override Vector2 ConvertToStartValue(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 value) => value;
        protected override Vector2 Add(Vector2 a, Vector2 b) => a + b;
        protected override Vector2 Subtract(Vector2 a, Vector2 b) => a - b;
        protected override Vector2 Multiply(Vector2 a, float f) => a * f;
        protected override void Write(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 v)
        {
            if (t.plugOptions.snapping) v = new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y));
            var axis = t.plugOptions.axisConstraint;
            if (axis != AxisConstraint.None)
            {
                Vector2 cur = t.getter();
                if (axis == AxisConstraint.X) cur.x = v.x; else if (axis == AxisConstraint.Y) cur.y = v.y;
                v = cur;
            }
            t.setter(v);
        }
    }

    public class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
    {
        public override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value) => value;
        protected override Vector3 Add(Vector3 a, Vector3 b) => a + b;
        protected override Vector3 Subtract(Vector3 a, Vector3 b) => a - b;
        protected override Vector3 Multiply(Vector3 a, float f) => a * f;
        protected override void Write(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 v)
        {
            if (t.plugOptions.snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            var axis = t.plugOptions.axisConstraint;
            if (axis != AxisConstraint.None)
            {
                Vector3 cur = t.getter();
                if (axis == AxisConstraint.X) cur.x = v.x; else if (axis == AxisConstraint.Y) cur.y = v.y; else if (axis == AxisConstraint.Z) cur.z = v.z;
                v = cur;
            }
            t.setter(v);
        }
    }

    public class ColorPlugin : ABSTweenPlugin<Color, Color, ColorOptions>
    {
        public override Color ConvertToStartValue(TweenerCore<Color, Color, ColorOptions> t, Color value) => value;
        protected override Color Add(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        protected override Color Subtract(Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
        protected override Color Multiply(Color a, float f) => new Color(a.r * f, a.g * f, a.b * f, a.a * f);
        protected override void Write(TweenerCore<Color, Color, ColorOptions> t, Color v)
        {
            if (t.plugOptions.alphaOnly) { Color cur = t.getter(); cur.a = v.a; v = cur; }
            t.setter(v);
        }
    }

    /// <summary>Rotations run in euler angles (T2) and are written as a Quaternion.</summary>
    public class QuaternionPlugin : ABSTweenPlugin<Quaternion, Vector3, QuaternionOptions>
    {
        public override Vector3 ConvertToStartValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Quaternion value) => value.eulerAngles;
        protected override Vector3 Add(Vector3 a, Vector3 b) => a + b;
        protected override Vector3 Subtract(Vector3 a, Vector3 b) => a - b;
        protected override Vector3 Multiply(Vector3 a, float f) => a * f;
        protected override void Write(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Vector3 v) => t.setter(Quaternion.Euler(v));

        public override void SetChangeValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
        {
            var mode = t.plugOptions.rotateMode;
            if (mode == RotateMode.Fast && !t.isRelative)
            {
                // The shortest way round on each axis.
                Vector3 end = t.endValue;
                if (end.x > 360) end.x %= 360;
                if (end.y > 360) end.y %= 360;
                if (end.z > 360) end.z %= 360;
                Vector3 c = end - t.startValue;
                c.x = Shortest(c.x); c.y = Shortest(c.y); c.z = Shortest(c.z);
                t.changeValue = c;
            }
            else if (mode == RotateMode.FastBeyond360 || t.isRelative) t.changeValue = t.endValue - t.startValue;
            else t.changeValue = t.endValue; // axis-add modes: the end value is the rotation to add
        }

        static float Shortest(float d)
        {
            float abs = Math.Abs(d);
            return abs > 180 ? (d > 0 ? -(360 - abs) : 360 - abs) : d;
        }

        public override void EvaluateAndApply(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, int increments, float easedFactor)
        {
            var mode = t.plugOptions.rotateMode;
            if (mode != RotateMode.WorldAxisAdd && mode != RotateMode.LocalAxisAdd) { base.EvaluateAndApply(t, increments, easedFactor); return; }
            Vector3 start = t.startValue + t.changeValue * increments;
            Quaternion startRot = Quaternion.Euler(start), delta = Quaternion.Euler(t.changeValue * easedFactor);
            t.setter(mode == RotateMode.WorldAxisAdd ? delta * startRot : startRot * delta);
        }
    }
}
