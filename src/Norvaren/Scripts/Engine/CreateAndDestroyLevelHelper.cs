/*
 * Builds and tears down the scene objects for one level. CreateAndSetLevel instantiates the stage,
 * level and exit prefabs, places them under a new container in the GUI level panel, links their
 * controllers to one another and starts the level's analytics. The resulting LevelObjects bundle
 * is handed back through an out parameter. DestroyLevel takes that same bundle, closes the
 * analytics opened at creation and destroys the container with everything beneath it.
 */
using UnityEngine;
using System;

namespace Norvaren.Scripts.Engine
{
    public class CreateAndDestroyLevelHelper
    {
        public void CreateAndSetLevel(Level targetLevel, LevelResourcesHelper.StagePrefabs stagePrefabs, out LevelObjects createdLevelObjects)
        {
            GameObject stageObj = UnityEngine.Object.Instantiate(stagePrefabs.stagePrefab);
            GameObject levelObj = UnityEngine.Object.Instantiate(stagePrefabs.GetLevelPrefab(targetLevel.id));
            GameObject exitObj = UnityEngine.Object.Instantiate(stagePrefabs.exitPrefab);

            // Unity appends "(Clone)" to instantiated names, so the prefab names are restored.
            stageObj.name = stagePrefabs.stagePrefab.name;
            levelObj.name = stagePrefabs.GetLevelPrefab(targetLevel.id).name;
            exitObj.name = stagePrefabs.exitPrefab.name;

            GameObject container = CreateLevelContainer(stageObj, levelObj, exitObj);
            createdLevelObjects = CollectAndInitLevelObjects(stageObj, levelObj, exitObj, container);

            GameObjectSingleton<GUIManager>.Inst.controller.gameScene.guiPanel.SetLevelNumber(targetLevel.idShortStr);
            GameObjectSingleton<GameManager>.Inst.imageMaterialHack.UpdateImagesInParent(createdLevelObjects.container);

            GameObjectSingleton<AnalyticsManager>.Inst.LogEvent ("Level_Play", "id", targetLevel.idStr);
            // Starts a timed event keyed by level id; DestroyLevel ends it using the same
            // "ActiveLevel_" key prefix.
            GameObjectSingleton<AnalyticsManager>.Inst.BeginLogEvent ("ActiveLevel_" + targetLevel.idStr);
            GameObjectSingleton<AnalyticsManager>.Inst.LogLevelStart (targetLevel.idLongStr);
            GameObjectSingleton<AnalyticsManager>.Inst.SetKey ("Level_Active", targetLevel.idStr);
        }

        private GameObject CreateLevelContainer(GameObject stage, GameObject level, GameObject exit)
        {
            Transform parentTransform = GameObjectSingleton<GUIManager>.Inst.controller.gameScene.levelPanelController.levelContainer;

            // The container takes the level's name and gets a RectTransform so it fits the UI
            // layout. Passing false to SetParent keeps local positions rather than world
            // positions.
            Transform container = new GameObject(level.name, typeof(RectTransform)).transform;
            container.SetParent(parentTransform, false);

            // In the resulting hierarchy the container holds the stage and the exit side by side,
            // and the level is nested inside the stage.
            stage.transform.SetParent(container, false);
            level.transform.SetParent(stage.transform, false);
            exit.transform.SetParent(container, false);

            return container.gameObject;
        }

        private LevelObjects CollectAndInitLevelObjects(GameObject stage, GameObject level, GameObject exit, GameObject container)
        {
            StageController stageController = stage.GetComponent<StageController>();
            LevelController levelController = level.GetComponent<LevelController>();
            ExitController exitController = exit.GetComponent<ExitController>();

            // Cross-links the controllers so each can reach the others, and the exit is given the
            // id of the level it belongs to.
            levelController.stageController = stageController;
            stageController.levelController = levelController;
            stageController.exitController = exitController;

            exitController.levelId = levelController.levelId;

            stage.SetActive(true);
            level.SetActive(true);
            // The stage and the level are activated, while the exit starts hidden.
            exitController.Hide();

            return new LevelObjects(stageController, levelController, exitController, container);
        }

        /// <summary>
        /// Takes the bundle by ref and sets it to null at the end, so the caller's reference is
        /// cleared. levelObjects must not be null, because its fields are read before any check.
        /// Analytics are logged only when a level controller exists, but the container is destroyed
        /// either way.
        /// </summary>
        public void DestroyLevel(ref LevelObjects levelObjects)
        {
            var currLevel = levelObjects.levelController;

            if (currLevel != null)
            {
                int id = currLevel.levelId;
                string idStr = id.ToString();
                string idLongStr = GameObjectSingleton<ExtraManager>.Inst.GetLevelIdLongStrById(id);
                float duration = currLevel.CalculateLevelDuration ();
                string durationStr = duration.ToString ();

                GameObjectSingleton<AnalyticsManager>.Inst.EndLogEvent ("ActiveLevel_" + idStr, "duration", durationStr);

                GameObjectSingleton<AnalyticsManager>.Inst.LogEvent ("Level_End", "id", idStr, "duration", durationStr);
                GameObjectSingleton<AnalyticsManager>.Inst.LogEvent ("Level_Destroy", "id", idStr);

                GameObjectSingleton<AnalyticsManager>.Inst.LogLevelEnd (idLongStr, levelObjects.levelController.IsSuccess, duration);
            }

            // Unity's Destroy takes effect at the end of the frame and removes all children too,
            // so the stage, level and exit go with the container.
            DestroyLevelContainer(levelObjects.container);
            levelObjects = null;
        }

        private void DestroyLevelContainer(GameObject levelContainer)
        {
            UnityEngine.Object.Destroy(levelContainer);
        }

        /// <summary>
        /// Holds the three controllers and their shared container for one loaded level.
        /// </summary>
        public class LevelObjects
        {
            public StageController stageController;
            public LevelController levelController;
            public ExitController exitController;
            public GameObject container;

            public LevelObjects(StageController stageController, LevelController levelController, ExitController exitController, GameObject container)
            {
                this.stageController = stageController;
                this.levelController = levelController;
                this.exitController = exitController;
                this.container = container;
            }
        }
    }
}
