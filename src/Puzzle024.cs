/*
 * Checks the drop-slot puzzle. It is solved when every Cell024 holds exactly its required item,
 * and then every item spins once.
 */
using DG.Tweening;
using UnityEngine;

public class Puzzle024 : ConditionBase
{
    public Cell024[] cells;
    public Item024[] Items;

    void Awake()
    {
        foreach (Cell024 cell in cells)
        {
            cell.onPushed = CheckCondition;
            if (cell.item)
            {
                // Pieces placed in the scene need the revert link that Push would normally set.
                cell.item.OnRevertAction = cell.OnItemReverted;
            }
        }
        for(int i=0;i<Items.Length;i++)
        {
            // Integer division groups items into rows of four. Example: i=5 gets a delay of 0.4 +
            // 0.4 = 0.8 s and a duration of 1.6 s. Each row finishes at 2 s plus 0.4 s per row.
            float delay = i / 4 * 0.4f + i % 4 * 0.4f;
            float time = 2 - i % 4 * 0.4f;
            Item024 item = Items[i];
            Tween itemTween = item.transform.DOLocalRotate(new Vector3(0,0,-360), time, RotateMode.LocalAxisAdd).SetDelay(delay).SetEase(Ease.InQuad).SetAutoKill(false).Pause();
            itemTween.ForceInit();
            item.SetFinishTween(itemTween);
        }
    }

    public override bool IsTrueCondition()
    {
        bool isComplete = true;
        foreach (Cell024 cell in cells)
        {
            // A slot with no required item must stay empty.
            if (cell.item != cell.requiredItem)
            {
                isComplete = false;
                break;
            }
        }
        if(isComplete)
        {
            foreach(Item024 item in Items)
            {
                item.PlayFinishTween();
            }
        }
        return isComplete;
    }
}
