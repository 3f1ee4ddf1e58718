/*
 * Runs a memory puzzle. Play shuffles the target tiles and flashes them in batches of
 * cellsInStepCount. Each batch turns on at a multiple of stepDelay and off half a step later, with
 * touch locked until the last batch is off. The player must then turn on exactly the target tiles.
 * Each tile toggle checks the result.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class Puzzle023 : ConditionBase
{
    public int[] trueCellsIndexes;

    int[] disabledCellsIndexes;

    public Button023 button;
    public Touchable cellsTouchable;

    public Cell023[] cells;

    public float stepDelay;

    public int cellsInStepCount;
    int stepsCount;
    int enableStep;
    int disableStep;

    float time;

    bool isStarted;

    int[] shuffledTrueCellsIndexes;

    void Awake()
    {
        foreach(var cell in cells)
        {
            cell.OnToggle = CheckCondition;
        }
        // The copy keeps the authored order intact while the copy is shuffled for each playback.
        shuffledTrueCellsIndexes = new int[trueCellsIndexes.Length];
        for(int i=0;i<shuffledTrueCellsIndexes.Length;i++)
        {
            shuffledTrueCellsIndexes[i] = trueCellsIndexes[i];
        }
        // The size assumes every index in trueCellsIndexes is distinct and within range.
        disabledCellsIndexes = new int[cells.Length - trueCellsIndexes.Length];
        int n = 0;
        for (int i=0;i<cells.Length;i++)
        {
            if(!trueCellsIndexes.Contains(i))
            {
                disabledCellsIndexes[n] = i;
                n++;
            }
        }
    }

    public void Play()
    {
        Reset();
        cellsTouchable.touchable = false;
        button.touchable = false;
        shuffledTrueCellsIndexes.Shuffle();
        // Example: 5 target tiles with 2 per step give 3 steps, as batches [0,1], [2,3] and [4].
        stepsCount = Mathf.CeilToInt((float)shuffledTrueCellsIndexes.Length / cellsInStepCount);
        enableStep = 0;
        disableStep = 0;
        time = 0;
        isStarted = true;
    }

    public void Reset()
    {
        foreach(Cell023 cell in cells)
        {
            // Off does not call OnToggle, so resetting raises no checks.
            cell.Off();
        }
    }

    public override bool IsTrueCondition()
    {
        bool isComplete = true;
        foreach(int i in trueCellsIndexes)
        {
            if (!cells[i].isEnabled)
            {
                isComplete = false;
                break;
            }
        }
        if (isComplete)
        {
            foreach(int i in disabledCellsIndexes)
            {
                if(cells[i].isEnabled)
                {
                    isComplete = false;
                    break;
                }
            }
        }
        if(isComplete)
        {
            // Touch is locked on success so the solved pattern cannot be changed.
            cellsTouchable.touchable = false;
        }
        return isComplete;
    }

    void Update()
    {
        if (isStarted)
        {
            // выключение ячеек
            float disableNextStepTime = disableStep * stepDelay + stepDelay * 0.5f;
            if (time >= disableNextStepTime)
            {
                // At most one batch is handled per frame. The bound on the array length trims the
                // last, shorter batch.
                for (int i = disableStep * cellsInStepCount; i < (disableStep + 1) * cellsInStepCount && i < shuffledTrueCellsIndexes.Length; i++)
                {
                    int cellIndex = shuffledTrueCellsIndexes[i];
                    cells[cellIndex].Off();
                }
                disableStep++;
                // Turning off the last batch ends the sequence.
                if (disableStep == stepsCount)
                {
                    isStarted = false;
                }
            }
            // включение ячеек
            if (enableStep < stepsCount)
            {
                float enableNextStepTime = enableStep * stepDelay;
                if (time >= enableNextStepTime)
                {
                    for (int i = enableStep * cellsInStepCount; i < (enableStep + 1) * cellsInStepCount && i < shuffledTrueCellsIndexes.Length; i++)
                    {
                        int cellIndex = shuffledTrueCellsIndexes[i];
                        cells[cellIndex].On();
                    }
                    enableStep++;
                }
            }
            // окончание проигрывания последовательности
            if (!isStarted)
            {
                button.Off();
                cellsTouchable.touchable = true;
                button.touchable = true;
            }
            // time is advanced after the checks, so the first batch comes on in the frame where
            // Play's state is first seen.
            time += Time.deltaTime;
        }
    }
}
