/*
 * Coordinates the shafts. Start applies the starting layout after every Awake has run. The buttons
 * are locked while a shaft turns, and the whole puzzle is checked when a turn ends.
 */
using DG.Tweening;
using UnityEngine;

public class Puzzle029 : ConditionBase
{
    public StartConditionPuzzle029 startCondition;
    public Shaft029[] shafts;
    public Cell029[] cells;
    public Touchable buttonsTouchable;

    /// <summary>
    /// Only IsTrueCondition writes this field. OnShaftTurnEnd reads it to decide whether to unlock
    /// the buttons.
    /// </summary>
    bool isComplete;

    void Awake()
    {
        foreach(var shaft in shafts)
        {
            shaft.OnTurnBegin = OnShaftTurnBegin;
            shaft.OnTurnEnd = OnShaftTurnEnd;
        }
    }

    private void Start()
    {
        startCondition.SetStartCondition();
    }

    void OnShaftTurnBegin(Shaft029 shaft)
    {
        buttonsTouchable.touchable = false;
    }

    void OnShaftTurnEnd(Shaft029 shaft)
    {
        CheckCondition();
        // Once the puzzle is solved, the buttons stay locked.
        if(!isComplete)
            buttonsTouchable.touchable = true;
    }

    public override bool IsTrueCondition()
    {
        isComplete = true;
        foreach(Shaft029 shaft in shafts)
        {
            if(!shaft.IsTrueCondition())
            {
                isComplete = false;
                break;
            }
        }
        return isComplete;
    }

}
