/*
 * Link in a doubly linked chain of items, each tracking its cell. Next follows prevItem when the
 * chain moves from its first item, otherwise nextItem.
 */
using UnityEngine;

public class Item045 : Element {
	public bool isFirst;
	public bool isHead;

	public Cell045 cell;
	public Item045 nextItem;
	public Item045 prevItem;

	public void SetCell(Cell045 targetCell){
		cell = targetCell;
		pos = cell.pos;
	}

	public void ResetCell (){
		cell = null;
	}

	public Item045 Next(bool fromFirst){
		if (fromFirst)
			return prevItem;
		return nextItem;
	}
}
