/*
 * Easing curves that map progress a to an eased factor. The three-argument Apply uses that factor
 * to blend linearly between start and end.
 */
using UnityEngine;
using System;

/// <summary>
/// 插值(差值)
/// Smooth Step算法
/// A(1-a) + B.a
/// </summary>
public abstract class Interpolation
{
    public abstract float Apply(float a);

    public float Apply(float start, float end, float a)
    {
        // Example with Sine: a=0.5 gives 0.5, so Apply(10, 20, 0.5) returns 15.
        return start + (end - start) * Apply(a);
    }

    public static Sine sine = new Sine();

    public class Sine : Interpolation
    {
        public override float Apply(float a)
        {
            // Eases at both ends: a=0 gives 0, and a=1 gives (1-(-1))/2 = 1.
            return (1 - Mathf.Cos(a * Mathf.PI)) / 2;
        }
    }

    public class SineIn : Interpolation
    {
        public override float Apply(float a)
        {
            // Starts flat and ends steep: a=1 gives 1 - cos(π/2) = 1.
            return 1 - Mathf.Cos(a * Mathf.PI / 2);
        }
    }

    public class SineOut : Interpolation
    {
        public override float Apply(float a)
        {
            return Mathf.Sin(a * Mathf.PI / 2);
        }
    }

    public enum Type
    {
        Sine,       // Sine & Sine
        SineIn,     // Sine & Linear
        SineOut     // Linear & Sine
    }
}
