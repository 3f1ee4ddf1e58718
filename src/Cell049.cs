/*
 * Cell that, when touched while holding an item, turns the items around its ring of neighbours one
 * step and then invokes onAction. IsTrue compares the held item's id, or 0 when empty, with
 * trueId.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Cell049 : Element, IPointerDownHandler {
	public Item049 item;
	public Item049 startItem;
	public int trueId;

	[Space]
	public Cell049[] nearCells;
	public CallbackAction onAction;


	public bool IsTrue(){
		return GetId () == trueId;
	}

	int GetId(){
		if (item == null)
			return 0;
		return item.id;
	}

	/// <summary>
	/// Each item moves from nearCells[i-1] to nearCells[i] and the last wraps to the first, so A,
	/// B, C becomes C, A, B. Empty slots move too, and only real items animate. The last item is
	/// saved before the loop overwrites it.
	/// </summary>
	void Next(){
		int count = nearCells.Length;
		Item049 last = nearCells [count - 1].item;

		for(int i = count - 1; i > 0; i--){
			Item049 nearItem = nearCells [i - 1].item;
			nearCells [i].item = nearItem;
			if (nearItem) 
				nearItem.MoveToPos (nearCells [i].pos);
		}

		nearCells [0].item = last;
		if (last)
			last.MoveToPos (nearCells [0].pos);
	}
		
	public void OnPointerDown(PointerEventData eventData) {
		if (item != null) {
			Next ();
			SFXManager.Inst.PlayGameSimpleHit ();
			onAction.Invoke ();
		}
	}
}
