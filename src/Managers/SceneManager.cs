/*
 * Switches between UI screens held by the GUI controller and blocks input while a switch runs.
 * ChangeScene moves the current screen into the previous slot, asks it to hide and asks the target
 * to show. The screens then report back through OnSceneHided and OnSceneShowed, which pass the
 * finish on only when the reported type matches and the matching flag allows it. OnSceneShowed
 * turns input back on. ChangeToGameScene wraps a change in a loading panel and a level load. The
 * back button goes to an open dialog first, otherwise to the active scene.
 */
using Norvaren;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Managers
{
    public class SceneManager : GameObjectSingleton<SceneManager>
    {
        private Scene prevScene;
        private Scene curScene;

        /// <summary>
        /// Set when the previous scene is asked to hide and cleared once its hide is reported, so
        /// each change forwards at most one hide completion.
        /// </summary>
        private bool isPrevSceneActive;
        /// <summary>
        /// Cleared on each change and set once the new scene reports it has shown, except in
        /// edit-level mode; it gates OnSceneShowed and back-button handling.
        /// </summary>
        private bool isCurSceneActive;

        private GUIController gui;

        public Scene PrevScene { get { return prevScene; } }
        public Scene CurScene { get { return curScene; } }
        public Type PrevSceneType { get { return prevScene.GetType(); } }
        public Type CurSceneType { get { return curScene.GetType(); } }

        /// <summary>
        /// Reading checks only the first raycaster, but setting writes every raycaster, so the GUI
        /// takes no clicks while this is false.
        /// </summary>
        bool Touchable
        {
            get { return gui.graphicRaycasters[0].enabled; }
            set { for (int i = 0; i < gui.graphicRaycasters.Length; i++) gui.graphicRaycasters[i].enabled = value; }
        }

        private void Awake()
        {
            // gui must be set here before Touchable or GetScene is used.
            gui = GUIManager.Inst.controller;
        }
        public void ChangeToGameScene(int levelId)
        {
            Touchable = false;

            Level targetLevel = LevelManager.Inst.GetLevel(levelId);
            // The level loads only after the loading panel has finished showing; the scene change
            // and panel hide run when LoadLevel calls back.
            CallbackAction onLoadingShowed = new CallbackAction(delegate ()
            {
                LevelManager.Inst.LoadLevel(targetLevel, true, delegate ()
                {
                    SceneManager.Inst.ChangeScene(typeof(GameScene));
                    GUIManager.Inst.controller.loadingPanel.Hide(null);
                });
            });
            GUIManager.Inst.controller.loadingPanel.Show(onLoadingShowed, false);
        }
        public void ChangeScene(Type targetSceneType)
        {
            Touchable = false;

            isCurSceneActive = false;
            // On the first change there is no current scene, so prevScene stays null and no hide
            // step runs.
            if (curScene) prevScene = curScene;

            curScene = GetScene(targetSceneType);

            if (prevScene)
            {
                isPrevSceneActive = true;
                prevScene.OnCallHideScene();
            }

            curScene.OnCallShowScene();

            // Timing for the outgoing scene is ended before timing for the incoming scene begins.
            if (prevScene) AnalyticsManager.Inst.EndLogEvent("ActiveScene_" + prevScene.GetType());
            AnalyticsManager.Inst.BeginLogEvent("ActiveScene_" + curScene.GetType());
            AnalyticsManager.Inst.SetKey("Scene_Active", curScene.GetType().ToString());
        }
        public void OnSceneHided(Type sceneType)
        {
            Log.log("sceneType: " + sceneType + "\n" + "prevScene: " + (prevScene ? prevScene.GetType() : null) + "\nisPrevSceneActive: " + isPrevSceneActive);
            if (!prevScene) return;
            if (sceneType != prevScene.GetType()) return;
            // Ignores a repeated hide report for the same change.
            if (!isPrevSceneActive) return;
            isPrevSceneActive = false;
            prevScene.OnSceneHided();
        }
        public void OnSceneShowed(Type sceneType)
        {
            if (sceneType != curScene.GetType()) return;
            if (isCurSceneActive) return;

            // In edit-level mode the scene's own handler is skipped and the flag stays false, so a
            // later report can run this again; input is re-enabled either way.
            if (!Config.EditLevelMode)
            {
                isCurSceneActive = true;
                curScene.OnSceneShowed();
            }

            Touchable = true;
        }
        public Scene GetScene(Type sceneType)
        {
            Scene scene;
            // Unknown types fall back to the main menu; for example, GetScene(typeof(string))
            // returns gui.mainMenu.
            if (sceneType == typeof(MainMenuScene)) scene = gui.mainMenu;
            else if (sceneType == typeof(StagesScene)) scene = gui.stages;
            else if (sceneType == typeof(LevelsScene)) scene = gui.levels;
            else if (sceneType == typeof(GameScene)) scene = gui.gameScene;
            else scene = gui.mainMenu;
            return scene;
        }

        #region Input events.
        public void OnBackButtonPressed()
        {
            // An open dialog takes the press: it closes unless it is mid-action. The scene sees
            // the press only when no dialog is open.
            if (gui.dialogController.IsEnabled)
            {
                if (!gui.dialogController.IsAction) gui.dialogController.HidePanel();
            }
            else
            {
                if (isCurSceneActive && curScene) curScene.OnHardwareBackButtonPressed();
            }
        }
        #endregion
    }
}
