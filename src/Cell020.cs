/*
 * Runs one cell of a sliding path puzzle, driven by Puzzle020 through three delegate callbacks.
 * Each index of nearCells is a direction; that index also sets the arrow's rotation. Enabling a
 * cell fades its item in. When the fade completes, the cell either enables the next available
 * neighbour in the same direction, so the path slides until it is blocked, or reports itself as
 * the last enabled cell. The puzzle then activates that cell's free neighbours. If none are free,
 * the cell calls the check callback. Locked cells skip all of this and never become available.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
/// <summary>
/// 20 'Падающие' головоломки
/// </summary>
public class Cell020 : Element, IPointerDownHandler
{
    public Cell020[] nearCells;
    [Space(10)]
    public bool locked;
    public Image itemImage;
    public Image arrow;
    public Sprite defaultSprite;
    public Sprite lockedSprite;
    [FormerlySerializedAs("startSprite")]
    public Sprite enabledStartSprite;
    [FormerlySerializedAs("activeSprite")]
    public Sprite enabledSprite;
    public AudioClip enableCellSound;

    public delegate void OnCell020Action(Cell020 cell);
    public OnCell020Action onSelectedAction;
    public OnCell020Action onLastEnabledAction;
    public CallbackAction onPuzzleCheckAction;

    private Tween arrowShowTween;
    private Tween arrowHideTween;
    private Tween itemShowTween;
    private Tween itemHideTween;

    /// <summary>
    /// These three fields hold what the item show tween's completion callback should do next.
    /// Enable sets them and Reset clears them.
    /// </summary>
    private bool isLastEnabledCellForTweenCallback;
    private int directionForTweenCallback;
    private Cell020 nextCellForTweenCallback;

    private Color transparentColor = new Color(1, 1, 1, 0);
    /// <summary>
    /// DOFade changes only alpha, so a cell shown with this colour keeps its reduced red channel as
    /// an error tint.
    /// </summary>
    private Color errorColor = new Color(0.5f, 1, 1, 0);

    public bool IsAvailable
    {
        get
        {
            // A cell is free only while it shows the default sprite. After Reset this becomes true
            // only when the 0.3 s hide fade has finished and restored that sprite.
            return !locked && itemImage.sprite == defaultSprite;
        }
    }
    public bool IsEnabled
    {
        get
        {
            return itemImage.sprite == enabledSprite || itemImage.sprite == enabledStartSprite;
        }
    }

    private void Awake()
    {
        if (locked)
        {
            SetItemSprite(lockedSprite);
            itemImage.color = Color.white;
            touchable = false;
            return;
        }

        #region itemImage

        itemShowTween = itemImage.DOFade(1, 0.1f).SetEase(Ease.OutSine).SetAutoKill(false).Pause()
            .OnComplete(() =>
            {
                // The last cell of a slide hands control back to the puzzle, which marks it
                // selected and offers its neighbours.
                if (isLastEnabledCellForTweenCallback)
                {
                    onLastEnabledAction(this);
                    return;
                }
                // The -1 and -2 cases leave the direction negative, so no chaining happens.
                if (directionForTweenCallback >= 0)
                {
                    nextCellForTweenCallback.Enable(directionForTweenCallback);
                }
            });
        itemHideTween = itemImage.DOFade(0, 0.3f).SetEase(Ease.InSine).SetAutoKill(false).Pause()
            .OnComplete(() =>
            {
                SetItemSprite(defaultSprite);
                itemImage.color = transparentColor;
                touchable = true;
            });
        // ForceInit fixes each tween's start alpha at the current value. The image is made white
        // before the hide tween initialises, so hiding always runs from full alpha. The image is
        // then left transparent as its resting state.
        itemShowTween.ForceInit();
        itemImage.color = Color.white;
        itemHideTween.ForceInit();
        itemImage.color = transparentColor;

        #endregion

        #region arrow

        arrowShowTween = arrow.DOFade(1, 0.2f).SetEase(Ease.OutSine).SetAutoKill(false).Pause();
        arrowHideTween = arrow.DOFade(0, 0.2f).SetEase(Ease.InSine).SetAutoKill(false).Pause();
        arrowShowTween.ForceInit();
        arrow.color = Color.white;
        arrowHideTween.ForceInit();
        arrow.color = transparentColor;

        #endregion
    }

    void SetItemSprite(Sprite sprite)
    {
        itemImage.sprite = sprite;
    }

    public void Reset()
    {
        if (locked) return;
        isLastEnabledCellForTweenCallback = false;
        directionForTweenCallback = -1;
        nextCellForTweenCallback = null;
        touchable = false;
        // Touch stays off until the hide tween's completion callback turns it back on.
        itemHideTween.Restart(true);
    }

    // активировать ячейку
    void Activate(int direction)
    {
        if (locked) return;
        touchable = true;
        // показать стрелку сзади куда можно повернуать
        arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, direction * -90));
        arrowShowTween.Restart(true);
    }
    // деактивировать ячейку
    public void Deactivate()
    {
        if (locked) return;
        touchable = false;
        // A running show tween is finished first so the hide tween is not fighting it. The hide is
        // skipped if the arrow is already invisible.
        if (arrowShowTween.IsPlaying())
            arrowShowTween.Complete();
        if (arrow.color.a > 0)
            arrowHideTween.Restart(true);
    }
    
    // включить флажок (переключиться на выбранную ячейку)
    public void Enable(int direction)
    {
        if (locked) return;

        switch (direction)
        {
            // недоступная ячейка
            case -2:
                {
                    directionForTweenCallback = direction;
                    SetItemSprite(lockedSprite);
                    // Shows the locked sprite, tinted, on a cell that was still free when the
                    // check failed. Puzzle020 uses this to mark cells the path missed.
                    itemImage.color = errorColor;
                    itemShowTween.Restart(true);
                    break;
                }
            // стартовая ячейка
            case -1:
                {
                    SetItemSprite(enabledStartSprite);
                    itemShowTween.Restart(true);
                    // A start cell never chains, so it is always reported as last enabled once its
                    // fade ends.
                    isLastEnabledCellForTweenCallback = true;
                    SFXManager.Inst.PlayCustomSound(enableCellSound);
                    break;
                }
            default:
                SetItemSprite(enabledSprite);
                itemShowTween.Restart(true);

                Cell020 nextCell = nearCells[direction];
                // Example: entering from direction 1 looks at nearCells[1] of this cell. If that
                // cell is free, the slide continues into it with direction 1 after this fade.
                // Otherwise this cell ends the slide.
                if (nextCell != null && nextCell.IsAvailable)
                {
                    directionForTweenCallback = direction;
                    nextCellForTweenCallback = nextCell;
                }
                else
                {
                    isLastEnabledCellForTweenCallback = true;
                }
                SFXManager.Inst.PlayCustomSound(enableCellSound);
                break;
        }
    }
    // какое направление соответсвует ячейке
    public int GetDirection(Cell020 targetNearCell)
    {
        for (int i = 0; i < nearCells.Length; i++)
        {
            if (nearCells[i] == targetNearCell)
                return i;
        }
        // Returns -1 when the cell is not a neighbour, and Enable treats -1 as a start cell.
        return -1;
    }
    // активировать соседние доступные ячейки
    public void ActivateNearCells()
    {
        int availableCellsCount = 0;
        for (int i = 0; i < nearCells.Length; i++)
        {
            Cell020 cell = nearCells[i];
            if (cell && cell.IsAvailable)
            {
                cell.Activate(i);
                availableCellsCount++;
            }
        }
        // No free neighbour means the path cannot continue, so the puzzle is asked to check its
        // result.
        if (availableCellsCount == 0)
        {
            onPuzzleCheckAction();
        }
    }
    // деактивировать соседние ячейки
    public void DeactivateNearCells()
    {
        for (int i = 0; i < nearCells.Length; i++)
        {
            Cell020 cell = nearCells[i];
            if (cell)
            {
                cell.Deactivate();
            }
        }
    }

    /// <summary>
    /// Only free cells react to taps. Locked and filled cells ignore them.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (IsAvailable)
        {
            onSelectedAction(this);
        }
    }
}
