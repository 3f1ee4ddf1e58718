using UnityEngine;

/// <summary>
/// The values a Value component holds and a Condition requirement compares.
/// </summary>
[System.Serializable]
public struct ValueStruct
{
    public bool Bool;
    public int Int;
    public float Float;
    public string String;
    public Vector2 Vector2;
    public RectTransform rect;
}
