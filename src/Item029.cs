/*
 * An Element subclass that adds only a public integer id.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Item029 : Element
{
    public int id;

    void Awake()
    {
        
    }
}
