/*
 * Tile carrying the number Cell042.Value reports while it holds it.
 */
using UnityEngine;

public class Item042 : Element {
	public int value;
}
