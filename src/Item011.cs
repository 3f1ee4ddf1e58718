/*
 * Models a lock pin that moves between step 0 and maxStep in deltaY increments. Two paused,
 * reusable relative tweens each advance one step per play; PrepareNextStep picks the direction and
 * updates step, and StepAction plays the matching tween. A touch while the picklock is selected
 * prepares the step on this pin and, on level 033, on its neighbours, then hands the pin to the
 * puzzle through onItemTouch. isTrue reports whether step equals trueStep.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Item011 : Element, IPointerDownHandler
{
    public int id;
    public float deltaY;
    public int step;
    public int trueStep;
    public int maxStep;
    public bool up;

    [Header("For 033 Level")]
    public bool isLevel033;
    public Item011 leftItem;
    public Item011 rightItem;
    
    public OnItemTouch onItemTouch;
    public delegate void OnItemTouch(Item011 item, bool toUp);

    private Tween upTween;
    private Tween downTween;

    private void Awake()
    {
        // Counts the steps the pin must animate at start to reach a mid-range step from the end it
        // starts at. With maxStep 4, step 1 and up true, that is 1 step up from the bottom; with
        // up false and step 3, it is 1 step down from the top.
        int deltaStepCountForStart = 0;
        if (step != 0 && step != maxStep)
        {
            deltaStepCountForStart = up ? step : maxStep - step;
        }

        // Setting posY to the bottom before ForceInit fixes where upTween starts; downTween below
        // starts from the top instead.
        posY = 0 * deltaY;
        upTween = transform
            .DOLocalMoveY(deltaY, 0.3f)
            .SetEase(Ease.InSine)
            .SetAutoKill(false)
            .SetRelative()
            .OnStepComplete(() =>
            {
                // Lets the start-up play run through several loops, then pauses after each single
                // step.
                if (deltaStepCountForStart > 0)
                {
                    deltaStepCountForStart--;
                }

                if (deltaStepCountForStart > 0)
                {
                    return;
                }

                upTween.Pause();
            })
            .SetLoops(maxStep, LoopType.Incremental)
            .Pause();
        upTween.ForceInit();

        posY = maxStep * deltaY;
        downTween = transform
            .DOLocalMoveY(-deltaY, 0.3f)
            .SetEase(Ease.InSine)
            .SetAutoKill(false)
            .SetRelative()
            .OnStepComplete(() =>
            {
                if (deltaStepCountForStart > 0)
                {
                    deltaStepCountForStart--;
                }

                if (deltaStepCountForStart > 0)
                {
                    return;
                }

                downTween.Pause();
            })
            .SetLoops(maxStep, LoopType.Incremental)
            .Pause();
        downTween.ForceInit();

        // Steps at 0 or maxStep need no animation and are placed directly.
        if (deltaStepCountForStart > 0)
        {
            if (up)
            {
                upTween.Play();
            }
            else
            {
                downTween.Play();
            }
        }
        else
        {
            posY = step * deltaY;
        }
    }

    public bool isTrue()
    {
        return step == trueStep;
    }
    
    public void PrepareNextStep()
    {
        // At either end the matching tween is rewound to its start and the direction is turned, so
        // the pin bounces: with maxStep 2, the steps go 0, 1, 2, 1, 0, 1.
        if (step == 0)
        {
            upTween.Rewind();
            up = true;
        }
        else if (step == maxStep)
        {
            downTween.Rewind();
            up = false;
        }
        
        if (up)
        {
            step++;
        }
        else
        {
            step--;
        }
    }

    public void StepAction(bool toUp, bool withNearItems = false)
    {
        // Direction comes from up as set by PrepareNextStep, not from toUp. Neighbours are stepped
        // without withNearItems, so the chain stops after one level.
        if (up)
        {
            upTween.Play();
        }
        else
        {
            downTween.Play();
        }
        
        if (isLevel033 && withNearItems)
        {
            if (leftItem)
            {
                leftItem.StepAction(leftItem.up);
            }
            if (rightItem)
            {
                rightItem.StepAction(rightItem.up);
            }
        }
    }
    
    public void OnPointerDown(PointerEventData eventData)
    {
        var activeItem = InventoryManager.Inst.ActiveItem;
        // Reacts only while the inventory item named Picklock_inv is active. Touch stays off until
        // Picklock011 finishes its animation and re-enables it.
        if (activeItem && activeItem.name == "Picklock_inv")
        {
            adapter.touchable.DisableTouch();

            PrepareNextStep();
            if (isLevel033)
            {
                if (leftItem)
                {
                    leftItem.PrepareNextStep();
                }
                if (rightItem)
                {
                    rightItem.PrepareNextStep();
                }
            }
            
            onItemTouch(this, up);
        }
    }
}
