/*
 * Static helpers for components, UI colors, vectors, arrays and lists. The three shift methods
 * rotate an array in place in the same way: the part that wraps around is saved to a temporary
 * array, the rest slides over with Array.Copy, and the saved part is written to the other end.
 * Shuffle draws from one static Random that every call shares.
 */
using System;
using System.Collections.Generic;
using Norvaren.Scripts.Engine;
using UnityEngine;
using UnityEngine.UI;

public static class ExtensionMethods
{
    private static System.Random rng = new System.Random();

    public static void log1(this MonoBehaviour component) { }

    public static void log1(this LevelResourcesHelper component, string s) { Log.log(s); }

    public static void log1(this MonoBehaviour component, string s, params object[] args) { Log.log(s, args); }

    public static void SetAlpha(this Graphic graphic, float alpha)
    {
        // Graphic.color returns a Color struct copy, so alpha is set on the copy and the whole
        // color is assigned back.
        var color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }

    public static void PlayMethod(this Animation animation)
    {
        animation.Play();
    }

    /// <summary>
    /// Gives the direction from baseVector to targetVector as a clockwise angle from up, in 0 to
    /// 360 degrees.
    /// </summary>
    public static float Get360AngleFromRelative(this Vector2 baseVector, Vector2 targetVector)
    {
        var offset = targetVector - baseVector;
        var angle = ExtensionMethods.Get360Angle(Vector2.up, offset);

        return angle;
    }

    /// <summary>
    /// Vector2.Angle is unsigned, so a positive cross-product z (to lies counterclockwise of from)
    /// turns it into 360 minus the angle. With from = up, (1,0) gives 90 and (-1,0) gives 270.
    /// </summary>
    public static float Get360Angle(Vector2 from, Vector2 to)
    {
        var angle = Vector2.Angle(from, to);
        var cross = Vector3.Cross(from, to);
        if (cross.z > 0)
        {
            angle = 360 - angle;
        }
        return angle;
    }

    /// <summary>
    /// Positive shifts move items toward higher indices and negative shifts toward lower ones, by
    /// shift modulo length. Shift 7 on [a,b,c,d,e] gives [d,e,a,b,c], and shift -2 gives
    /// [c,d,e,a,b]. The same array is returned.
    /// </summary>
    public static object[] ShiftArray(this object[] array, int shift)
    {
        var invert = shift < 0;
        if (shift != 0)
        {
            var shf = Mathf.Abs(shift % array.Length);
            if (shf > 0)
            {
                var t = new object[shf];
                if (invert)
                {
                    Array.Copy(array, 0, t, 0, shf);
                    Array.Copy(array, shf, array, 0, array.Length - shf);
                    Array.Copy(t, 0, array, array.Length - shf, t.Length);
                }
                else
                {
                    Array.Copy(array, array.Length - shf, t, 0, shf);
                    // Array.Copy within one array acts as if the source were copied first, so the
                    // overlapping slide keeps every value.
                    Array.Copy(array, 0, array, shf, array.Length - shf);
                    Array.Copy(t, 0, array, 0, t.Length);
                }
            }
        }
        return array;
    }

    public static Vector2[] ShiftVectorArray(this Vector2[] array, int shift)
    {
        var invert = shift < 0;
        if (shift != 0)
        {
            var shf = Mathf.Abs(shift % array.Length);
            if (shf > 0)
            {
                // Vector2 values are boxed into the object buffer and unboxed when they are copied
                // back.
                var t = new object[shf];
                if (invert)
                {
                    Array.Copy(array, 0, t, 0, shf);
                    Array.Copy(array, shf, array, 0, array.Length - shf);
                    Array.Copy(t, 0, array, array.Length - shf, t.Length);
                }
                else
                {
                    Array.Copy(array, array.Length - shf, t, 0, shf);
                    Array.Copy(array, 0, array, shf, array.Length - shf);
                    Array.Copy(t, 0, array, 0, t.Length);
                }
            }
        }
        return array;
    }

    public static void ShiftArray(ref int[] array, int shift)
    {
        var invert = shift < 0;
        // An empty array is left unchanged.
        if (shift != 0 && array.Length > 0)
        {
            var shf = Mathf.Abs(shift % array.Length);
            if (shf > 0)
            {
                var t = new object[shf];
                if (invert)
                {
                    Array.Copy(array, t, shf);
                    Array.Copy(array, shf, array, 0, array.Length - shf);
                    Array.Copy(t, 0, array, array.Length - shf, t.Length);
                }
                else
                {
                    Array.Copy(array, array.Length - shf, t, 0, shf);
                    Array.Copy(array, 0, array, shf, array.Length - shf);
                    Array.Copy(t, 0, array, 0, t.Length);
                }
            }
        }
    }

    public static void Shuffle<T>(this IList<T> list)
    {
        var n = list.Count;
        // This is a Fisher-Yates shuffle: each slot, starting from the end, swaps with a random
        // index from 0 up to itself.
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
