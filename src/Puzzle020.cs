/*
 * Coordinates the Cell020 grid. It wires each cell's callbacks in Awake. The first tapped cell
 * becomes the start; later taps slide from the selected cell in the tapped neighbour's direction.
 * The puzzle is solved when no free cell remains. Otherwise the unfilled cells flash as errors and
 * the whole grid resets.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// 20 'Падающие' головоломки
/// </summary>
public class Puzzle020 : ConditionBase
{
    public Cell020[] cells;
    public Cell020 selectedCell;
    public AudioClip errorSound;

    void Awake()
    {
        foreach (var cell in cells)
        {
            cell.onSelectedAction = OnCellSelectedAction;
            cell.onLastEnabledAction = OnCellLastEnabledAction;
            cell.onPuzzleCheckAction = CheckCondition;
        }
    }

    public void Reset()
    {
        // selectedCell is set only by the last-enabled callback, so it stays null until a start
        // cell's fade has finished.
        selectedCell = null;
        foreach (Cell020 cell in cells)
        {
            cell.Reset();
        }
    }

    // деактивация ячеек кроме указанной
    public void DeactivateOther(Cell020 targetCell)
    {
        foreach (Cell020 cell in cells)
        {
            if (cell != targetCell)
            {
                cell.Deactivate();
            }
        }
    }

    // обработка выбора ячейки
    void OnCellSelectedAction(Cell020 targetCell)
    {
        // если ещё не выбрали старт
        if (selectedCell == null)
        {
            // Hides every arrow except the tapped cell's before it becomes the start.
            DeactivateOther(targetCell);
            targetCell.Enable(-1);
        }
        else
        {
            // деактивация других ячеек
            selectedCell.DeactivateNearCells();

            int direction = selectedCell.GetDirection(targetCell);

            // если по направлению целевая ячейка показать её как активную
            targetCell.Enable(direction);
        }
    }

    void OnCellLastEnabledAction(Cell020 targetCell)
    {
        selectedCell = targetCell;
        targetCell.ActivateNearCells();
    }

    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        foreach (Cell020 cell in cells)
        {
            if (cell.IsAvailable)
            {
                isTrue = false;
                break;
            }
        }
        if(!isTrue)
        {
            foreach (Cell020 cell in cells)
            {
                if (cell.IsAvailable)
                {
                    cell.Enable(-2);
                }
            }
            // The reset waits 0.5 s so the error marks are visible before every cell fades back to
            // default.
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(()=> { Reset(); });
            SFXManager.Inst.PlayCustomSound(errorSound);
        }
        return isTrue;
    }
}
