/*
 * Forwards swipes on the item to the cell that holds it, which decides whether to move it, and
 * plays a hit sound on touch.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public class Item012 : SwipeBaseListener, IPointerDownHandler
{
    public Cell012 cell;
    public int id;

    public override void OnSwipe(float angle)
    {
        cell.OnSwipe(angle);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SFXManager.Inst.PlayGameSimpleHit();
    }
}
