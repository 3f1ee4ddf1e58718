/*
 * Rotates the items on a shaft: a turn shifts the item links along the shaft's cells, reports the
 * turn, spins the items with the shaft and then snaps them to their new cells.
 */
using UnityEngine;
using DG.Tweening;

public class Shaft015 : Element
{
    public Cell015[] cells;
    public CallbackAction onTurnBegin;
    public CallbackAction onTurnEnd;
    
    public AudioClip turnSound;
    
    void Awake()
    {
    }
    
    public void TurnLeft()
    {
        Turn(-1);
        SFXManager.Inst.PlayCustomSound(turnSound);
    }

    public void TurnRight()
    {
        Turn(1);
        SFXManager.Inst.PlayCustomSound(turnSound);
    }

    private void Turn(int turnCount)
    {
        int len = cells.Length;
        var items = new Item015[len];
        for (int i = 0; i < len; i++)
        {
            items[i] = cells[i].item;
        }

        items = (Item015[])items.ShiftArray(turnCount);
        for (int i = 0; i < len; i++)
        {
            cells[i].item = items[i];
        }
        
        onTurnBegin();
        foreach (var cell in cells)
        {
            // Items are parented to the shaft so they follow its rotation, and their parents are
            // restored afterwards.
            cell.item.SetParent(transform);
        }

        // Each turn rotates 60 degrees relative to the current angle; the angle is negative for
        // TurnRight, whose count is 1.
        var toAngle = -60 * turnCount;
        transform.DOLocalRotate(new Vector3(0,0,toAngle), 0.3f).SetRelative().OnComplete(() => 
        {
            foreach (var cell in cells)
            {
                cell.item.ResetParent();
                cell.item.pos = cell.pos;
            }
            
            onTurnEnd();
        });
    }
}
