/*
 * Item with an id that rises above its siblings and slides to a local position.
 */
using UnityEngine;
using DG.Tweening;

public class Item049 : Element {
	public int id;

	public void MoveToPos(Vector2 targetPos){
		rect.SetAsLastSibling ();
		rect.DOLocalMove (targetPos, 0.15f).SetEase (Ease.OutSine);
	}
}
