/*
 * In-level GUI holding inventory, keyboard, toolbar and the level label; its help and menu buttons
 * open the matching dialogs, passing the current scene's name as the dialog's show source for
 * analytics.
 */
using UnityEngine;
using UnityEngine.UI;

// Component at all LevelScenes
public class GameGUIPanel : MonoBehaviour {

	public InventoryController inventoryController;
	public Keyboard keyboard;

	[SerializeField] public GameToolbarPanel toolbarPanel;
    public Text levelNumber;

    #region Methods
    public void SetLevelNumber (string levelId) {
        levelNumber.text = levelId;
	}

    public void ShowGameHelpDialog () {
        GameObjectSingleton<DialogManager>.Inst.ShowGameHelpDialog(GameObjectSingleton<Managers.SceneManager>.Inst.CurScene.GetSceneName());
    }

	public void OnClickMenuButton () {
        GameObjectSingleton<DialogManager>.Inst.ShowGamePauseDialog(GameObjectSingleton<Managers.SceneManager>.Inst.CurScene.GetSceneName());
    }
    #endregion
}
