/*
 * Builds the stage list once on Awake and answers stage lookups by 1-based id or by level id.
 * Stages past Config.AvailableStagesCount are marked Missed and the rest load their state. Each
 * stage is then checked in id order for unlocking, which reads level states from LevelManager, so
 * that manager must be reachable during this Awake.
 */
using UnityEngine;

/// <summary>
/// 
/// Stage can be only Locked (1) | Open (2) | Completed (3) | Missed (4)
/// 
/// </summary>

public class StagesManager : GameObjectSingleton<StagesManager> {
    Stage[] stages;
    public Stage[] Stages { get { return stages; } }

    /// <summary>
    /// Set once the first Locked stage above 1 is examined, so at most one stage per start-up gets
    /// the unlock check.
    /// </summary>
    bool isNewStagesHasCheckedToUnlock;

    void Awake() {
        InitStages();
    }

    void InitStages() {
        stages = new Stage[Const.TOTAL_STAGES_COUNT];

        for (int i = 1; i <= stages.Length; i++) {
            Stage stage = new Stage(i);

            if (i > Config.AvailableStagesCount) {
                stage.state = State.Missed;
            } else {
                stage.ReadState();
            }

            // Ids start at 1, so stage i sits at index i-1.
            stages[i-1] = stage;

            CheckStagesAndLevelsToUnlock(stage);
        }
    }

    void CheckStagesAndLevelsToUnlock (Stage stage) {
        // Check if stage should be unlocked
        if (!isNewStagesHasCheckedToUnlock && stage.state == State.Locked && stage.id > 1) {
            // This is the previous stage's last level; e.g. with 10 levels per stage, stage 3
            // checks level 20, and its own first level below is 21.
            int prevStageLastLevelId = (stage.id - 1) * Const.LEVELS_PER_STAGE_COUNT;

            // The >= and < comparisons on State rely on the numeric order of its values.
            if (LevelManager.Inst.GetLevel(prevStageLastLevelId).state >= State.Completed) {
                stage.Unlock();
                Log.tag("StagesManager", "New Stage ({0}) has been unlocked", stage.id);
            }

            isNewStagesHasCheckedToUnlock = true;
        }

        // Check if first level in stage not unlocked
        if (stage.state >= State.Open) {
            int firstStageLevelId = (stage.id - 1) * Const.LEVELS_PER_STAGE_COUNT + 1;
            Level level = LevelManager.Inst.GetLevel(firstStageLevelId);
            if (level.state < State.Open) {
                level.Unlock();
                Log.tag("StagesManager", "FirstLevel ({0}) in Stage ({1}) has been unlocked", level.idLongStr, stage.id);
            }
        }
    }

    public Stage GetStageByLevelId (int levelId) {
        return GetStage(ExtraManager.Inst.GetStageIdByLevelId(levelId));
    }

    public Stage GetStage (int id) {
        // Ids past the end of the array give null instead of throwing.
        if (id > stages.Length) {
            return null;
        }

        return stages[id - 1];
    }
}
