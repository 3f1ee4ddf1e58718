/*
 * An Element subclass with no members of its own, used as the piece that Cell025 holds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Item025 : Element
{
    
}
