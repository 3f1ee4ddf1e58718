/*
 * Owns the list of levels, tracks the current one, and drives loading, restarting, skipping and
 * completing it. Awake builds one Level per id from saved state. LoadLevel loads resources in a
 * coroutine, then instantiates the stage and level objects, and only then makes the target level
 * current. Restart goes through that same load path. Completion records progress and unlocks the
 * next level and stage. curLevelObjects is null whenever no level is instantiated, including
 * mid-load, so the controller properties can return null.
 */
using Norvaren.Scripts.Engine;
using UnityEngine;

public class LevelManager : GameObjectSingleton<LevelManager> {
    private ChangeLevelHelper changeLevelHelper;
    private CreateAndDestroyLevelHelper createAndDestroyLevelHelper;
    private LevelResourcesHelper levelResourcesHelper;
    private Level[] levels;
    public Level[] Levels => levels; 
    
    private Level curLevel;
    public Level CurLevel => curLevel;
    
    private CreateAndDestroyLevelHelper.LevelObjects curLevelObjects;
    public LevelController CurLevelController => curLevelObjects?.levelController;
    public StageController CurStageController => curLevelObjects?.stageController;

    /// <summary>
    /// Limits the unlock check to a single level for the whole initialisation.
    /// </summary>
    private bool isNewLevelsHasCheckedToUnlock;

    public void Awake() {
        changeLevelHelper = new ChangeLevelHelper();
        createAndDestroyLevelHelper = new CreateAndDestroyLevelHelper();
        levelResourcesHelper = new LevelResourcesHelper();

        InitLevels();
    }
    
    /// <summary>
    /// Ids run from 1 to TOTAL_LEVELS_COUNT and are stored at index id - 1. Reading the previous
    /// level through GetLevel works because that entry was stored in an earlier iteration.
    /// </summary>
    private void InitLevels() {              
        levels = new Level[Const.TOTAL_LEVELS_COUNT];
        for (int i = 0; i < levels.Length; i++) {
            var level = new Level(i+1);
            level.ReadState();

            levels[i] = level;

            //  Unlock a new Level (if its not unlocked yet and previous Level is completed)
            if (!isNewLevelsHasCheckedToUnlock && level.state == State.Locked && level.id > 1) {
                // The flag is set whether or not the level unlocks, so only the first locked level
                // after level 1 is examined. Example: states Completed, Completed, Locked, Locked
                // unlock level 3 and leave level 4 as it is.
                isNewLevelsHasCheckedToUnlock = true;
                var previousLevelState = GetLevel(level.id - 1).state;
                if (previousLevelState >= State.Completed) {
                    level.Unlock();
                    Log.tag("LevelManager", "New Level ({0}) has been unlocked", level.idLongStr);
                }
            }
        }
    }

    /// <summary>
    /// Returns null for ids past Config.LevelsCount; ids are expected to start at 1.
    /// </summary>
    public Level GetLevel(int id) {
        if (id > Config.LevelsCount) {
            return null;
        }
        
        return levels[id-1];
    }
    
    /// <summary>
    /// Requires a current level. Points the stage and level lists at its stage and saves it as the
    /// level to continue from.
    /// </summary>
    public void UpdateLevelValues() {
        //  Load stages txt data
        int curStageId = curLevel.stageId;
        GUIManager.Inst.controller.stages.SetCurrentStage(curStageId);
        GUIManager.Inst.controller.levels.SetCurrentStage(curStageId);
        
        PrefsManager.Inst.SetContinueLevelId(curLevel.id);
    }
    
    /// <summary>
    /// Does nothing without a current level. The work runs as the loading panel's action. The level
    /// is captured, curLevel and its objects are cleared, and the level is reloaded with
    /// destroyPreviousLevel false because the old objects are already gone. The restart handlers
    /// and hiding the panel wait until the load finishes.
    /// </summary>
    public void RestartLevel() {
        if (curLevel != null) {
            var action = new CallbackAction(() => {
                GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Level_Restart", "id", curLevel.idStr);
                
                //  Current Level has already destroyed after 'loading' state has switched  (like in CheckAndGoToNextLevel())
                //  On restart level - just use recently created event in 'loading' state.
                //  That allows to avoid 'Infinity Loop / Game freeze' problem in some strange cases
                var level = curLevel;
                curLevel = null;
                createAndDestroyLevelHelper.DestroyLevel(ref curLevelObjects);
                
                CallbackAction onRestartLevelLoadedCallback = new CallbackAction(() => {
                    GUIManager.Inst.controller.gameScene.OnCallLevelRestart();
                    GUIManager.Inst.controller.gameScene.OnLevelRestarted();
                    GUIManager.Inst.controller.loadingPanel.Hide();
                });
                LoadLevel(level, false, () => onRestartLevelLoadedCallback.Invoke());
            });
            GUIManager.Inst.controller.loadingPanel.Show(action);
        }
    }
    
    /// <summary>
    /// A locked next level goes through the rewarded-ads route. An unlocked next level, or none
    /// after the last level, goes through CheckAndGoToNextLevel. The pause dialog is checked
    /// afterwards in every case.
    /// </summary>
    public void SkipLevel() {
        AnalyticsManager.Inst.LogEvent("Level_Skip", "id", curLevel.idStr);
        Level nextLevel = GetLevel(curLevel.id + 1);
        if (nextLevel != null && nextLevel.state < State.Unlocked) {
            changeLevelHelper.TrySkipLevelByRewardedAds(curLevel);
        } else {
            CheckAndGoToNextLevel();
        }
        
        //  Hide game pause dialog after switching to Next level
        GUIManager.Inst.controller.dialogController.gamePauseDialog.CheckForHide();
    }
    
    /// <summary>
    /// After the last level there is nothing to advance to, so the game scene closes instead.
    /// </summary>
    public void CheckAndGoToNextLevel() {
        if(GetLevel(curLevel.id + 1) != null) {
            changeLevelHelper.CheckActionsAndGoToNextLevel(curLevel);
        }
        else {
            GUIManager.Inst.controller.gameScene.CloseGameScene(true);
        }
    }
    
    /// <summary>
    /// curLevelObjects is cleared before loading starts, so the controller properties return null
    /// until the load finishes. On completion, the previous objects are destroyed only if
    /// requested, the new ones are created, and curLevel changes. The callback runs last, so it
    /// sees the new level.
    /// </summary>
    public void LoadLevel(Level targetLevel, bool destroyPreviousLevel, System.Action onLoadedCallback = null) {
        Log.tag("LevelManager", "LoadLevel() | Level: {0} | isLoaded: {1} | callback: {2}", targetLevel.id, levelResourcesHelper.IsStageAndLevelPrefabsLoaded(targetLevel), onLoadedCallback != null);
        var prevLevelObjects = curLevelObjects;
        curLevelObjects = null;
        CallbackAction onComplete = new CallbackAction(() => {
        
            //  Handle onLevelLoaded callback (calls on level loaded (and destroyPrevLevel) from recources helper)
            if (destroyPreviousLevel && prevLevelObjects != null)
                createAndDestroyLevelHelper.DestroyLevel(ref prevLevelObjects);

            var prefabs = levelResourcesHelper.GetStageAndLevelPrefabs(targetLevel);
            createAndDestroyLevelHelper.CreateAndSetLevel(targetLevel, prefabs, out curLevelObjects);
            
            curLevel = targetLevel;
            if (onLoadedCallback != null) {
                Log.tag("LevelManager.LoadLevel()", "run 'onLoadedCallback()' on complete LoadLevel action (from loading... state) | Level: {0}", targetLevel.id);
                onLoadedCallback.Invoke();
            }
        });
        StartCoroutine(levelResourcesHelper.LoadLevelSmart(targetLevel, onComplete));
    }
    
    public void OnLevelShowed() {
        CurLevelController.OnLevelShowed();
    }

    /// <summary>
    /// Unlocks run only the first time a level is completed. When the next level opens a new stage,
    /// that stage is unlocked as well.
    /// </summary>
    public void OnLevelCompleted() {
        string levelIdStr = curLevel != null ? curLevel.idStr : "null";
        string levelDuration = CurLevelController.CalculateLevelDuration().ToString();
        AnalyticsManager.Inst.LogEvent("Level_Complete", "id", levelIdStr, "duration", levelDuration);
        
        if (curLevel.state != State.Completed) {
            curLevel.Complete();
            
            Level nextLevel = GetLevel(curLevel.id + 1);
            if (nextLevel != null) {
                //  next level    level is locked - unlock
                if (nextLevel.state < State.Unlocked) {
                    nextLevel.Unlock();
                }
                
                //  next level   first of next stage    stage is locked - unlock
                if (nextLevel.id % Const.LEVELS_PER_STAGE_COUNT == 1) {
                    var nextStage = StagesManager.Inst.GetStageByLevelId(nextLevel.id);
                    if (nextStage.state < State.Unlocked) {
                        nextStage.Unlock();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys the level objects and clears the current level, so a later LoadLevel starts from no
    /// level.
    /// </summary>
    public void OnGameSceneClosed() {
        createAndDestroyLevelHelper.DestroyLevel(ref curLevelObjects);
        curLevel = null;
    }
}
