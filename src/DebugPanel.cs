using UnityEngine;
using UnityEngine.UI;

public class DebugPanel : MonoBehaviour
{
    public GameObject fpsCounter;
    public GameObject logPanel;
    public Text logText;

    public void ToggleLog()
    {
        logPanel.SetActive(!logPanel.activeSelf);
    }

    public void ShowLog()
    {
        logPanel.SetActive(true);
    }

    public void HideLog()
    {
        logPanel.SetActive(false);
    }

    /// <summary>
    /// Rolls progress back. The continue level goes from Completed to Available, and every level
    /// after it up to 50 is locked.
    /// </summary>
    public void LockLastLevels()
    {
        // Make the last reached level available again
        int level = GameObjectSingleton<PrefsManager>.Inst.GetContinueLevelId() + 1;

        // level - 1 is the continue level id itself.
        Level lastLevel = GameObjectSingleton<LevelManager>.Inst.GetLevel(level - 1);

        if (GameObjectSingleton<PrefsManager>.Inst.GetLevelState(lastLevel) == State.Completed)
        {
            GameObjectSingleton<PrefsManager>.Inst.SetLevelState(lastLevel, State.Available);
        }

        lastLevel.ReadState();

        // Lock all the rest
        for (int i = level; i <= Const.TOTAL_LEVELS_COUNT; i++)
        {
            Level levelToLock = GameObjectSingleton<LevelManager>.Inst.GetLevel(i);

            // Only states above Locked are written, so levels that are already locked are not
            // re-read.
            if (GameObjectSingleton<PrefsManager>.Inst.GetLevelState(levelToLock) > State.Locked)
            {
                GameObjectSingleton<PrefsManager>.Inst.SetLevelState(levelToLock, State.Locked);
                levelToLock.ReadState();
            }

            // Matches each stage's first level: ids 1, 6, 11 and so on. Only stages whose first
            // level lies at or beyond level are locked; for example, level 15 locks 16, 21 and on.
            if (i % Const.LEVELS_PER_STAGE_COUNT == 1)
            {
                Stage stg = GameObjectSingleton<StagesManager>.Inst.GetStageByLevelId(i);

                if (GameObjectSingleton<PrefsManager>.Inst.GetStageState(stg) > State.Locked)
                {
                    GameObjectSingleton<PrefsManager>.Inst.SetStageState(stg, State.Locked);
                    stg.ReadState();
                }
            }
        }
    }
}
