/*
 * Shows the exit object and plays its tween. When Next is clicked, asks LevelManager to check and
 * move to the next level, with a level-change sound. Hide deactivates only the exit child, leaving
 * this object active.
 */
using UnityEngine;
using DG.Tweening;

public class ExitController : MonoBehaviour
{
    public GameObject exit;
    public DOTweenAnimation exitAnimation;

    public int levelId;

    private void Awake()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
        exit.SetActive(true);
        exitAnimation.DOPlay();
    }

    public void Hide()
    {
        exit.SetActive(false);
    }

    public void OnClickNext()
    {
        // In level-edit mode the click only logs completion and never changes levels.
        if (Config.EditLevelMode)
        {
            print(string.Format("__________________________________\n[EditMode] *** LEVEL {0} COMPLETE ****\n", levelId));
            return;
        }

        LevelManager.Inst.CheckAndGoToNextLevel();
        SFXManager.Inst.PlayLevelChange1();
    }
}
