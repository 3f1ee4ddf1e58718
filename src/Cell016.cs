/*
 * Lists a cell's neighbours, which Item016 indexes by swipe direction.
 */
using UnityEngine;

public class Cell016 : Element
{
    public Cell016[] nearCells;
}
