using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Norvaren.Scripts.Engine
{
    /// <summary>
    /// Loads the prefabs a level is built from through Resources and keeps them by stage: the stage
    /// prefab ("Stage_07"), its exit prefab ("Stage_07_Exit") and each level prefab ("Level_007").
    /// </summary>
    public class LevelResourcesHelper
    {
        private const string exitAllias = "_Exit";

        private Dictionary<int, StagePrefabs> stagesPrefabs = new Dictionary<int, StagePrefabs>();

        /// <summary>
        /// Loads what is not loaded yet, then calls onComplete. A prefab missing from Resources is
        /// logged as an error and onComplete is still called.
        /// </summary>
        public IEnumerator LoadLevelSmart(Level level, CallbackAction onComplete)
        {
            if (!IsStageAndLevelPrefabsLoaded(level))
            {
                LoadStageAndLevelPrefabs(level);
            }

            if (onComplete != null)
            {
                onComplete();
            }

            yield break;
        }

        public bool IsStageAndLevelPrefabsLoaded(Level level)
        {
            StagePrefabs prefabs;
            if (!stagesPrefabs.TryGetValue(level.stageId, out prefabs))
            {
                return false;
            }

            return prefabs.stagePrefab != null && prefabs.exitPrefab != null && prefabs.GetLevelPrefab(level.id) != null;
        }

        /// <summary>
        /// Null until LoadLevelSmart has run for a level of this stage.
        /// </summary>
        public StagePrefabs GetStageAndLevelPrefabs(Level level)
        {
            StagePrefabs prefabs;
            stagesPrefabs.TryGetValue(level.stageId, out prefabs);
            return prefabs;
        }

        private void LoadStageAndLevelPrefabs(Level level)
        {
            StagePrefabs prefabs;
            if (!stagesPrefabs.TryGetValue(level.stageId, out prefabs))
            {
                prefabs = new StagePrefabs();
                stagesPrefabs[level.stageId] = prefabs;
            }

            var extra = GameObjectSingleton<ExtraManager>.Inst;
            string stageName = extra.GetStageNameByLevelId(level.id);

            if (prefabs.stagePrefab == null)
            {
                prefabs.stagePrefab = LoadPrefab(stageName);
            }

            if (prefabs.exitPrefab == null)
            {
                prefabs.exitPrefab = LoadPrefab(stageName + exitAllias);
            }

            if (prefabs.GetLevelPrefab(level.id) == null)
            {
                var levelPrefab = LoadPrefab(extra.GetLevelNameById(level.id));
                if (levelPrefab != null)
                {
                    prefabs.levelPrefabs[level.id] = levelPrefab;
                }
            }
        }

        private GameObject LoadPrefab(string name)
        {
            var prefab = Resources.Load<GameObject>(name);
            if (prefab == null)
            {
                Debug.LogError(string.Format("[LevelResourcesHelper] Prefab '{0}' not found in Resources!", name));
            }
            else
            {
                Log.tag("LevelResourcesHelper", "Prefab '{0}' loaded", name);
            }

            return prefab;
        }

        public class StagePrefabs
        {
            public GameObject stagePrefab;
            public GameObject exitPrefab;
            public Dictionary<int, GameObject> levelPrefabs = new Dictionary<int, GameObject>();

            /// <summary>
            /// Null when the level's prefab is not loaded.
            /// </summary>
            public GameObject GetLevelPrefab(int levelId)
            {
                GameObject prefab;
                levelPrefabs.TryGetValue(levelId, out prefab);
                return prefab;
            }
        }
    }
}
