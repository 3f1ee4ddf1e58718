/*
 * Runs the main menu: Initialize builds paused plate fades, show and hide restart them with
 * completion reported to SceneManager, and button handlers route to GameScene, StagesScene or
 * dialogs. Initialize must run before the first OnCallShowScene, because the tweens are created
 * there and not in Awake.
 */
using DG.Tweening;
using Managers;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScene : Norvaren.Scene
{
	public override string GetSceneName() { return "Scene_MainMenu"; }
	
	public GameObject newGameButton, continueButton, levelsButton, moreGamesButton, exitButton;
	public Image plate;
	public AudioSettingsPanel audioSettingsPanel;
	GUIController gui;
	Tween showTween, hideTween, showEmptyTween;

	public void Initialize()
	{
		// From() fades the plate in from alpha 0 to its current colour; hideTween fades it back
		// down to 0.
		this.showTween = this.plate.DOFade(0f, 0.4f).From().SetEase(Ease.OutBack)
		.SetAutoKill(false)
		.Pause()
		.OnComplete(
			()=>{
				GameObjectSingleton<Managers.SceneManager>.Inst.OnSceneShowed(typeof(MainMenuScene));
			}
		);
		
		this.hideTween = this.plate.DOFade(0f, 0.4f).SetEase(Ease.InBack)
		.SetAutoKill(false)
		.Pause()
		.OnComplete(
			()=>{
				GameObjectSingleton<Managers.SceneManager>.Inst.OnSceneHided(typeof(MainMenuScene));
			}
		);
		
		this.showEmptyTween = DOTween.Sequence()
		.AppendInterval(0.4f)
		.SetAutoKill(false)
		.Pause()
		.OnComplete(
			()=>{
				GameObjectSingleton<Managers.SceneManager>.Inst.OnSceneShowed(typeof(MainMenuScene));
			}
		);

		// Resets the plate to opaque white after the fades are built, so it starts visible.
		this.plate.color = Color.white;
	}
	
	void Awake()
	{
		this.gui = GameObjectSingleton<GUIManager>.Inst.controller;

		// On iOS the exit button is hidden and the more-games button shown in its place.
		if (Const.IS_IOS)
		{
			this.exitButton.SetActive(false);
			this.moreGamesButton.SetActive(true);
		}
	}

	void RefreshPlayButton()
	{
		var isNewGame = GameObjectSingleton<GameManager>.Inst.IsNewGame();
		this.newGameButton.SetActive(isNewGame);
		this.continueButton.SetActive(!isNewGame);
	}

	public override void OnCallShowScene()
	{
		// Fetches the GUI controller here as well in case a show is requested before Awake has
		// run.
		if (!gui)
			this.gui = GameObjectSingleton<GUIManager>.Inst.controller;
			
		this.RefreshPlayButton();
		this.audioSettingsPanel.Refresh();

		// With no previous scene the plate is not faded; only the 0.4 s wait runs before the shown
		// callback.
		if (GameObjectSingleton<Managers.SceneManager>.Inst.PrevScene != null)
		this.showTween.Restart();
		else this.showEmptyTween.Restart();
	}

	public override void OnCallHideScene()
	{
		this.Touchable = false;
		
		this.hideTween.Restart();
	}
	
	public override void OnSceneHided(){}

	public override void OnSceneShowed()
	{
		this.gui.blockTouchPanel.SetBefore(this.gui.mainMenu.transform);
		this.Touchable = true;
	}

	public void OnClickPlayButton()
	{
		// This flag makes LevelsScene and StagesScene take their full slide-in path on the next
		// return; StagesScene clears it.
		GameObjectSingleton<GameManager>.Inst.startLevelFromMenu = true;
		GameObjectSingleton<Managers.SceneManager>.Inst.ChangeToGameScene(GameObjectSingleton<PrefsManager>.Inst.GetContinueLevelId());
	}

	public void OnClickLevelsButton()
	{
		this.gui.blockTouchPanel.SetBefore(this.gui.stages.transform);

		// The stages object is activated before the scene change so it is live when StagesScene is
		// shown.
		this.gui.stages.gameObject.SetActive(true);
		GameObjectSingleton<Managers.SceneManager>.Inst.ChangeScene(typeof(StagesScene));
	}

	public void OnClickExitButton()
	{
		GameObjectSingleton<DialogManager>.Inst.ShowExitDialog("OnClickExitButton");
	}

	public void OnClickRateUsButton()
	{
		GameObjectSingleton<DialogManager>.Inst.ShowRateUsDialog(GetSceneName());
	}
	
	public void OnClickMoreGamesButton()
	{
		GameObjectSingleton<DialogManager>.Inst.ShowMoreGamesDialog(GetSceneName());
	}

	public override void OnHardwareBackButtonPressed()
	{
		// ios не нужно ничего делать
		if (Const.IS_IOS) return;
		GameObjectSingleton<DialogManager>.Inst.ShowExitDialog("OnHardwareBackButtonPressed");
	}
}
