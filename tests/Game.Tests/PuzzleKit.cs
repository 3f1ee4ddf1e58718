using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The puzzle tests' shared builders: a level canvas, elements with blank art, grids, the exit a condition opens.</summary>
public static class PuzzleKit
{
    /// <summary>Builds the puzzle as a level prefab loads (Awake after the build) under parent, or on a fresh engine
    /// with an EventSystem and a canvas; runs the first frame.</summary>
    public static void Level(Action<Transform> build, Transform parent = null)
    {
        if (parent == null) Play.NewRun();
        Host.Build(() =>
        {
            if (parent == null) new GameObject("EventSystem").AddComponent<EventSystem>();
            build(parent ?? new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster)).transform);
        });
        Host.Frame();
    }

    /// <summary>An object with a rect (size 100) at pos, blank Image art and T; set fills its fields (and adds components);
    /// then the Elements on it share an S2DAdapter as the editor wires it.</summary>
    public static T Make<T>(string name, Transform parent, Vector2 pos = default, Action<T> set = null) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(Image));
        go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).anchoredPosition = pos;
        var t = go.GetComponent<T>() ?? go.AddComponent<T>();
        set?.Invoke(t);
        Wire(go);
        return t;
    }

    /// <summary>Links every Element on go to one S2DAdapter, as the player's scene does.</summary>
    public static void Wire(GameObject go)
    {
        if (go.GetComponent<Element>()) GameSetup.Element<Element>(go);
    }

    /// <summary>cols x rows objects in row-major order, step apart (row 0 on top); set gets each one and its index.</summary>
    public static T[] Grid<T>(string name, Transform parent, int cols, int rows, float step, Action<T, int> set = null) where T : Component
    {
        var all = new T[cols * rows];
        for (int i = 0; i < all.Length; i++)
        {
            int index = i;
            all[i] = Make<T>(name + i, parent, new Vector2(i % cols * step, -(i / cols) * step), t => set?.Invoke(t, index));
        }
        return all;
    }

    /// <summary>An inactive "Exit" that the puzzle's true action activates, as the level wires it.</summary>
    public static GameObject Exit(ConditionBase puzzle, Transform parent) => Opens(puzzle.onTrueAction ??= new UnityEvent(), parent, "Exit");

    /// <summary>An inactive object that the event (a true or false action) activates.</summary>
    public static GameObject Opens(UnityEventBase action, Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(false);
        action.AddPersistentListener(go, "SetActive", true);
        return go;
    }

    /// <summary>The finger down on go at path[0], moved through the path over it, lifted at the last point (drags, swipes, turns).</summary>
    public static void Pointer(GameObject go, params Vector2[] path)
    {
        EventSystem.PointerDown(go, path[0]);
        for (int i = 1; i < path.Length; i++) EventSystem.PointerMove(go, path[i]);
        EventSystem.PointerUp(go, path[path.Length - 1]);
    }

    /// <summary>The finger turns a dial by degrees (counter-clockwise positive): down 40 units above its centre, along the arc, up.</summary>
    public static void Turn(Component dial, float degrees)
    {
        Vector2 c = dial.transform.position;
        var path = new Vector2[4];
        for (int i = 0; i < 4; i++) path[i] = c + (Vector2)(Quaternion.Euler(0, 0, degrees * i / 3) * new Vector3(0, 40));
        Pointer(dial.gameObject, path);
    }
}
