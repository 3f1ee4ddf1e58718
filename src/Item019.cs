/*
 * Tracks on every drag step whether a rotatable dial is within accuracyRange of targetRotate, and
 * plays a tick each time the dial crosses the target inside that range; the end of a drag is
 * passed on to onEndDragAction.
 */
using UnityEngine;

public class Item019 : RotateDragObject
{
    public float targetRotate;
    public float accuracyRange;
    public bool isTrue;
    public int ticked;
    public AudioClip tickSound;
    
    public CallbackAction onEndDragAction;

    private void Awake()
    {
        onDragEvent.AddListener(OnDragItem);
        onEndDragEvent.AddListener(() => onEndDragAction());
    }

    private void OnTick()
    {
        SFXManager.Inst.PlayCustomSound(tickSound);
    }

    private void OnDragItem()
    {
        var delta = Mathf.DeltaAngle(rotation, targetRotate);
        isTrue = Mathf.Abs(delta) < accuracyRange;
        if (isTrue)
        {
            // ticked records which side of the target was last seen in range. With target 90 and
            // range 5, rotation 87 gives delta 3 and ticked 1; then 92 gives delta -2, ticked -1
            // and a tick. Leaving the range resets it to 0.
            if (ticked == 0)
            {
                if (delta > 0)
                {
                    ticked = 1;
                }
                else if (delta < 0)
                {
                    ticked = -1;
                }
            }
            else
            {
                if (ticked == -1 && delta > 0)
                {
                    ticked = 1;
                    OnTick();
                }
                else if (ticked == 1 && delta < 0)
                {
                    ticked = -1; 
                    OnTick();
                }
            }

        }
        else
        {
            ticked = 0;
        }
    }
}
