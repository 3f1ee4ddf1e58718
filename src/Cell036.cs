/*
 * Grid node data read by Item036: a locked or used node blocks entry, and nearCells is indexed by
 * move direction.
 */
using UnityEngine;

public class Cell036 : Element
{
	public bool locked;

	public bool used;

	public Cell036[] nearCells;

	private void Awake()
	{
	}
}
