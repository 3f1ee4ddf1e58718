/*
 * A component holding a ValueStruct so inspector events can read and change a bool, int, float,
 * string, vector or RectTransform. It can also forward an action to the Events component on the
 * stored rect.
 */
using UnityEngine;

public class Value : MonoBehaviour
{
    public ValueStruct value;

    public bool Bool
    {
        get { return value.Bool; }
        // this.value refers to the field, because value here is the setter's parameter.
        set { this.value.Bool = value; }
    }

    public int Int
    {
        get { return value.Int; }
        set { this.value.Int = value; }
    }

    public float Float
    {
        get { return value.Float; }
        set { this.value.Float = value; }
    }

    public string String
    {
        get { return value.String; }
        set { this.value.String = value; }
    }

    public Vector2 Vector2
    {
        get { return value.Vector2; }
        set { this.value.Vector2 = value; }
    }

    public RectTransform Rect
    {
        get { return value.rect; }
        set { this.value.rect = value; }
    }

    public void SetBool(bool value)
    {
        this.value.Bool = value;
    }

    public void SetInt(int value)
    {
        this.value.Int = value;
    }

    /// <summary>
    /// Parameterless steps that change Int by one, with no bounds.
    /// </summary>
    public void NextInt()
    {
        value.Int++;
    }

    public void PrevInt()
    {
        value.Int--;
    }

    public void SetTransform(RectTransform rect)
    {
        value.rect = rect;
    }

    public void ResetTransform()
    {
        value.rect = null;
    }

    /// <summary>
    /// Logs a warning instead of throwing when no rect is stored or the rect has no Events
    /// component.
    /// </summary>
    public void TransformEventsOnAction()
    {
        if (value.rect)
        {
            var events = value.rect.GetComponent<Events>();

            if (events)
            {
                events.OnAction();
            }
            else
            {
                Debug.LogWarning("[Value] OnAction\nRect.Events == null !");
            }
        }
        else
        {
            Debug.LogWarning("[Value] OnAction\nRect == null !");
        }
    }
}
