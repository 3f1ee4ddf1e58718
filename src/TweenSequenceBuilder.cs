/*
 * Plays a chain of move, rotate and scale tweens on this transform with DOTween. Steps are stored
 * as three parallel lists (types, values, durations) plus count, and add, remove and setCount keep
 * these the same length. Play builds one tween for a single step, or a looped sequence that runs
 * the steps one after another. Either way, onComplete fires at the end.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TweenSequenceBuilder : MonoBehaviour
{
    public enum Type
    {
        Move, Rotate, Scale
    }

    public bool playAutomatically = true;

    public int loops = 1;

    [Space(5)]
    public UnityEvent onComplete;

    public Ease ease = Ease.InOutSine;

    [HideInInspector]
    public List<Type> types = new List<Type>();

    [HideInInspector]
    public List<Vector3> values = new List<Vector3>();

    [HideInInspector]
    public List<float> durations = new List<float>();

    [HideInInspector]
    public int count;

    private Sequence sequence;

    private void Awake()
    {
        if (playAutomatically)
        {
            Play();
        }
    }

    public void Play()
    {
        if (count > 0)
        {
            // A single step becomes a plain tween without SetLoops, so it plays once regardless of
            // loops.
            if (count == 1)
            {
                getTween(types[0], values[0], durations[0])
                    .SetEase(ease)
                    .OnComplete(onComplete.Invoke);
            }
            else
            {
                // DOTween treats -1 loops as infinite, and an infinite sequence never reaches
                // OnComplete.
                sequence = DOTween.Sequence()
                    .SetLoops(loops);

                for (var i = 0; i < count; i++)
                {
                    // Append starts each tween after the previous one ends. The ease applies to
                    // each step, not to the whole sequence.
                    sequence.Append(getTween(types[i], values[i], durations[i])
                        .SetEase(ease));
                }

                sequence.OnComplete(onComplete.Invoke);
            }
        }
    }

    /// <summary>
    /// The values are local position, local Euler angles and local scale.
    /// </summary>
    private Tween getTween(Type type, Vector3 value, float duration)
    {
        switch (type)
        {
            case Type.Move:
                return transform.DOLocalMove(value, duration);
            case Type.Rotate:
                return transform.DOLocalRotate(value, duration);
            case Type.Scale:
                return transform.DOScale(value, duration);
            default:
                return null;
        }
    }

    public void add()
    {
        count++;
        types.Add(Type.Move);
        values.Add(new Vector3());
        durations.Add(0);
    }

    /// <summary>
    /// Removes step i from all three lists, so i must be a valid index.
    /// </summary>
    public void remove(int i)
    {
        count--;
        types.RemoveAt(i);
        values.RemoveAt(i);
        durations.RemoveAt(i);
    }

    /// <summary>
    /// Pads each list with default steps (Move, a zero vector, zero duration) or truncates it to
    /// count. For example, five types with count 3 keep the first three, and two types with count 4
    /// gain two Move entries.
    /// </summary>
    public void setCount(int count)
    {
        this.count = count;

        if (types.Count != count)
        {
            var excess = types.Count - count;
            if (excess < 0)
            {
                for (var i = excess; i < 0; i++)
                {
                    types.Add(Type.Move);
                }
            }
            else
            {
                types = types.GetRange(0, count);
            }
        }

        if (values.Count != count)
        {
            var excess = values.Count - count;
            if (excess < 0)
            {
                for (var i = excess; i < 0; i++)
                {
                    values.Add(new Vector3());
                }
            }
            else
            {
                values = values.GetRange(0, count);
            }
        }

        if (durations.Count != count)
        {
            var excess = durations.Count - count;
            if (excess < 0)
            {
                for (var i = excess; i < 0; i++)
                {
                    durations.Add(0);
                }
            }
            else
            {
                durations = durations.GetRange(0, count);
            }
        }
    }
}
