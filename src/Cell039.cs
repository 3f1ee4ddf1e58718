/*
 * Grid cell holding an Item039. Push swaps in a new item and slides it to the cell, invoking
 * onPushed when the slide ends.
 */
using UnityEngine;
using DG.Tweening;

public class Cell039 : Element {
	public Cell039[] nearCells;
	public Item039 item;
	public Item039 startItem;
	public Item039 trueItem;
	public CallbackAction onPushed;

	void Awake(){
		item = startItem;
		item.pos = pos;
	}

	public bool IsTrue(){
		return item == trueItem;
	}

	public void Push(Item039 targetItem){
		item = targetItem;
		// The "Item039" id lets a puzzle ask DOTween whether any such slide is still running.
		item.rect.DOAnchorPos (pos, 0.3f).SetEase (Ease.InOutSine).SetId ("Item039").OnComplete(() => onPushed.Invoke());
	}
}
