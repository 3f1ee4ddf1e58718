/*
 * Eases a value between start and end along a sine curve, with a 0 to 1 progress that ping-pongs
 * on each Act call.
 */
using System;
using UnityEngine;

public class Interpolator : Interpolation
{
    private Type type;
    private float start;
    private float value;
    private int direction;
    private float scale;

    public Interpolator(Type type) 
    {
        this.type = type;
    }

    public Interpolator(Type type, float start, float end, float value = 0, bool forwardDirection = true)
    {
        this.type = type;
        this.start = start;
        this.value = value;
        direction = forwardDirection ? 1 : -1;
        scale = end - start;
    }

    /// <summary>
    /// Progress bounces at the ends: moving forward from 0.9 by 0.3 clamps to 1 and reverses. With
    /// start 10, end 20 and Sine, progress 0.5 returns 15.
    /// </summary>
    public float Act(float delta)
    {
        value += delta * direction;
        if (direction == 1 && value >= 1)
        {
            direction = -1;
            value = 1;
        }
        else if (direction == -1 && value <= 0)
        {
            direction = 1;
            value = 0;
        }

        return start + Apply(value) * scale;
    }

    /// <summary>
    /// Sine eases both ends, SineIn starts slow and SineOut starts fast. Any other type throws.
    /// </summary>
    public override float Apply(float a)
    {
        switch (type)
        {
            case Type.Sine:    return (1f - Mathf.Cos(a * ((float)Math.PI))) / 2f;
            case Type.SineIn:  return 1f - Mathf.Cos(a * ((float)Math.PI) / 2f);
            case Type.SineOut: return Mathf.Sin(a * ((float)Math.PI) / 2f);

            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
