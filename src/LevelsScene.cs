/*
 * Shows the levels of one stage: SetCurrentStage sets the header sprite and localized labels and
 * binds a block of LevelManager levels to the buttons. Show and hide restart paused DOTween
 * sequences whose completion reports to SceneManager. Touch is cut when hiding starts and restored
 * in OnSceneShowed. Level clicks open GameScene or a dialog, and back returns to StagesScene.
 */
using Norvaren.Localization;
using DG.Tweening;
using Managers;
using UnityEngine;
using UnityEngine.UI;

public class LevelsScene : Norvaren.Scene
{
	public override string GetSceneName() { return "Scene_Levels"; }
	
	public Text stageNameLabel,stageNumberLabel;
	public Image stageSpriteImage;
	public Sprite[] stageSprites;
	public LevelButton[] levelButtons;
	GUIController gui;
	/// <summary>
	/// Built once in Awake and kept paused with auto-kill off so Restart can replay them; the empty
	/// pair only waits 0.4 s and then fires the same SceneManager callbacks.
	/// </summary>
	Tween showTween, hideTween, showEmptyTween, hideEmptyTween;

	/// <summary>
	/// Starts at -1 so the first SetCurrentStage call never takes the same-stage early return.
	/// </summary>
	int stageId = -1;
	LocalizationAdapter stageNameLocalizationAdapter, stageNumberLocalizationAdapter;
	void Awake()
	{
		gui = GameObjectSingleton<GUIManager>.Inst.controller;
		// From() runs the show from an offset of (-250, -500) and -10 degrees back to the panel's
		// resting pose; hideTween below moves to that same offset.
		this.showTween = DOTween.Sequence()
		.Join(((RectTransform)this.transform).DOAnchorPos(new Vector2(-250, -500), 0.4f).From().SetEase(Ease.OutBack))
		.Join(this.transform.DOLocalRotate(new Vector3(0, 0, -10), 0.4f, RotateMode.Fast).From().SetEase(Ease.OutBack))
		.SetAutoKill(false)
		.Pause()
		.OnComplete(
			()=>{
				GameObjectSingleton<Managers.SceneManager>.Inst.OnSceneShowed(typeof(LevelsScene));
			}
		);
		
		this.hideTween = DOTween.Sequence()
		.Join(((RectTransform)this.transform).DOAnchorPos(new Vector2(-250, -500), 0.4f).SetEase(Ease.InBack))
		.Join(this.transform.DOLocalRotate(new Vector3(0, 0, -10), 0.4f, RotateMode.Fast).SetEase(Ease.InBack))
		.SetAutoKill(false)
		.Pause()
		.OnComplete(
			()=>{
				GameObjectSingleton<Managers.SceneManager>.Inst.OnSceneHided(typeof(LevelsScene));
			}
		);
		
		this.showEmptyTween = DOTween.Sequence()
		.AppendInterval(0.4f)
		.SetAutoKill(false)
		.Pause()
		.OnComplete(
			()=>{
				GameObjectSingleton<Managers.SceneManager>.Inst.OnSceneShowed(typeof(LevelsScene));
			}
		);
		
		this.hideEmptyTween = DOTween.Sequence()
		.AppendInterval(0.4f)
		.SetAutoKill(false)
		.Pause()
		.OnComplete(
			()=>{
				GameObjectSingleton<Managers.SceneManager>.Inst.OnSceneHided(typeof(LevelsScene));
			}
		);
		
		this.stageNameLocalizationAdapter = Localize.AddRuntimeAdapter(new LocalizationAdapter(this.stageNameLabel, "-"));
		this.stageNumberLocalizationAdapter = Localize.AddRuntimeAdapter(new LocalizationAdapter(this.stageNumberLabel, "label_chapter"));
	}

	/// <summary>
	/// Обновление надписей и изображения этапа
	/// </summary>
	void UpdateStageInfo()
	{
		// Stage ids are 1-based, so stage 1 uses stageSprites[0].
		this.stageSpriteImage.sprite = this.stageSprites[this.stageId-1];
		
		Stage stage = GameObjectSingleton<StagesManager>.Inst.GetStage(this.stageId);
		
		this.stageNameLocalizationAdapter.Id = stage.localizationId;
		// The doubled braces survive Format as a literal {0}, so the result is "{0} " followed by
		// the GetRomanIdById string for this stage.
		this.stageNumberLocalizationAdapter.PostFormatting = string.Format("{{0}} {0}", GameObjectSingleton<ExtraManager>.Inst.GetRomanIdById(this.stageId));
		
		this.stageNameLocalizationAdapter.UpdateLocalization();
		this.stageNumberLocalizationAdapter.UpdateLocalization();
	}
	public void SetCurrentStage(int targetStageId)
	{
		// Reselecting the stage already shown returns without rebinding or refreshing the buttons.
		if (this.stageId == targetStageId) return;
		else this.stageId = targetStageId;
		
		this.UpdateStageInfo();
		
		Level[] levels = GameObjectSingleton<LevelManager>.Inst.Levels;
		// Levels is read as one flat array in stage order: button i gets levels[(stageId - 1) *
		// LEVELS_PER_STAGE_COUNT + i].
		int baseLevelIndex = (this.stageId-1)*Const.LEVELS_PER_STAGE_COUNT;
		for (int i = 0, l = this.levelButtons.Length; i < l; i++)
		{
			this.levelButtons[i].SetLevel(levels[baseLevelIndex]);
			baseLevelIndex++;
		}

		this.RefreshLevelsButtons();
	}

	public void RefreshLevelsButtons()
	{
		foreach (var levelButton in this.levelButtons) levelButton.Refresh();
	}
	
	public override void OnCallShowScene()
	{
		this.RefreshLevelsButtons();

		this.gui.blockTouchPanel.SetBefore(this.gui.levels.transform);

		// Slides in when play began from the menu or when arriving from any scene but GameScene;
		// coming back from GameScene only runs the wait.
		if (GameObjectSingleton<GameManager>.Inst.startLevelFromMenu || GameObjectSingleton<Managers.SceneManager>.Inst.PrevSceneType != typeof(GameScene))
			this.showTween.Restart();
		else this.showEmptyTween.Restart();
	}
	
	public override void OnCallHideScene()
	{
		this.Touchable = false;
		
		// Going to GameScene uses the wait and leaves the panel in place; any other target slides
		// it out.
		if (GameObjectSingleton<Managers.SceneManager>.Inst.CurSceneType != typeof(GameScene))
			this.hideTween.Restart();
		else this.hideEmptyTween.Restart();
	}
	
	public override void OnSceneShowed()
	{
		this.Touchable = true;
	}

	public override void OnSceneHided()
	{
		Log.log("LevelsScene.OnHided");
	}

	public void OnClickLevel(Level level)
	{
		// && binds tighter than ||, so debug builds open any unlocked level while release builds
		// open open and completed levels.
		if (Config.Debug && level.state > State.Locked || level.state == State.Open || level.state == State.Completed)
		{
			GameObjectSingleton<Managers.SceneManager>.Inst.ChangeToGameScene(level.id);
		}
		else if (level.state == State.Locked)
		{
			// A state matching no branch, such as Available in a release build, is ignored.
			GameObjectSingleton<DialogManager>.Inst.ShowDialog("dialog_levellocked_head", "dialog_levellocked_desc")
				.EnableMoreGamesButton();
		}
		else if (level.state == State.Missed)
		{
			GameObjectSingleton<DialogManager>.Inst.ShowDialog("dialog_levelmissed_head", "dialog_levelmissed_desc")
				.EnableMoreGamesButton();
		}
	}
	
	public void OnClickBackButton()
	{
		GameObjectSingleton<Managers.SceneManager>.Inst.ChangeScene(typeof(StagesScene));
	}
	
	public override void OnHardwareBackButtonPressed()
	{
		GameObjectSingleton<Managers.SceneManager>.Inst.ChangeScene(typeof(StagesScene));
	}
}
