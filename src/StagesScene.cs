/*
 * Runs the stage picker: Awake binds each StageButton to its stage and wires every StagePage's
 * callbacks. SetCurrentStage and the page buttons then move between pages, stacking later pages
 * over earlier ones. Show and hide always restart a 0.4 s wait that reports to SceneManager, and
 * the pages slide only when coming from or going to the main menu.
 */
using DG.Tweening;
using Managers;
using UnityEngine;
using UnityEngine.UI;

public class StagesScene : Norvaren.Scene
{
	public override string GetSceneName() { return "Scene_Stages"; }
	
	public StageButton[] stageButtons;
	public StagePage[] pages;
	GUIController gui;

	int curStageId = 1;
	int curPageId = 1;
	Tween showEmptyTween, hideEmptyTween;

	void Awake()
	{
		if (!gui)
			this.gui = GameObjectSingleton<GUIManager>.Inst.controller;

		var stages = GameObjectSingleton<StagesManager>.Inst.Stages;
		// Buttons are paired with stages by index, so stageButtons needs at least as many entries
		// as Stages.
		for (int i = 0, l = stages.Length; i < l; i++)
		{
			this.stageButtons[i].SetStage(stages[i]);
		}

		this.showEmptyTween = DOTween.Sequence()
		.AppendInterval(0.4f)
		.SetAutoKill(false)
		.Pause()
		.OnComplete(
			()=>{
				GameObjectSingleton<Managers.SceneManager>.Inst.OnSceneShowed(typeof(StagesScene));
			}
		);
		
		this.hideEmptyTween = DOTween.Sequence()
		.AppendInterval(0.4f)
		.SetAutoKill(false)
		.Pause()
		.OnComplete(
			()=>{
				GameObjectSingleton<Managers.SceneManager>.Inst.OnSceneHided(typeof(StagesScene));
			}
		);

		// Every page is activated and sent off with Hide, so all start out of view; only page 1
		// keeps input.
		for (int i = 0; i < this.pages.Length; i++)
		{
			var page = this.pages[i];
			page.gameObject.SetActive(true);
			if (i != 0) page.touchable = false;
			page.onPageShowed = OnPageShowed;
			page.onPageHided = OnPageHided;
			page.Hide();
		}
	}

	public void SetCurrentStage(int targetStageId)
	{
		this.curStageId = targetStageId;
		// Stages 1 to 5 are on page 1 and later ones on page 2, and each call moves at most one
		// page: stage 7 while on page 1 calls OnClickNextPage.
		int page = this.curStageId <= 5 ? 1 : 2;
		if (page != this.curPageId)
		{
			if (page > this.curPageId) OnClickNextPage();
			else OnClickPrevPage();
		}
	}

	public override void OnCallShowScene()
	{
		this.gui.blockTouchPanel.SetBefore(this.transform);

		// Pages 1 through curPageId slide in only when play began from the menu or the previous
		// scene is MainMenuScene, and the menu flag is cleared; either way the shown callback
		// comes from the wait.
		if (GameObjectSingleton<GameManager>.Inst.startLevelFromMenu || GameObjectSingleton<Managers.SceneManager>.Inst.PrevSceneType == typeof(MainMenuScene))
		{
			GameObjectSingleton<GameManager>.Inst.startLevelFromMenu = false;
			this.showEmptyTween.Restart();

			for (int i = 0; i < this.curPageId; i++)
			{
				this.pages[i].Show();
			}
		}
		else this.showEmptyTween.Restart();

		this.RefreshStagesButtons();
	}
	
	public override void OnCallHideScene()
	{
		this.Touchable = false;
		
		if (GameObjectSingleton<Managers.SceneManager>.Inst.CurSceneType == typeof(MainMenuScene))
		{
			this.hideEmptyTween.Restart();
			for (int i = 0; i < this.curPageId; i++)
			{
				this.pages[i].Hide();
			}
		}
		else this.hideEmptyTween.Restart();
	}

	public override void OnSceneHided()
	{
	}

	public override void OnSceneShowed()
	{
		this.Touchable = true;
	}

	void RefreshStagesButtons()
	{
		foreach (var stageButton in this.stageButtons) stageButton.Refresh();
	}

	public void OnClickNextPage()
	{
		if (this.curPageId < 3)
		{
			// Turns off input on the current page and shows the next one over it; from page 1 this
			// sets curPageId to 2 and shows pages[1].
			this.pages[this.curPageId-1].touchable = false;
			this.pages[++this.curPageId-1].Show();
		}
	}
	
	public void OnClickPrevPage()
	{
		if (this.curPageId > 1)
		{
			this.pages[this.curPageId-1].touchable = false;
			// The --- parses as post-decrement then minus 1, so the current page is hidden before
			// curPageId drops: from 2, pages[1] hides and curPageId becomes 1.
			this.pages[this.curPageId---1].Hide();
		}
	}
	
	/// <summary>
	/// Whichever page is current when a slide ends gets its input back.
	/// </summary>
	public void OnPageShowed()
	{
		this.pages[this.curPageId-1].touchable = true;
	}

	public void OnPageHided()
	{
		this.pages[this.curPageId-1].touchable = true;
	}
	
	public void OnClickAds(int idValue)
	{
		// Ids 1, 2, 3 and 5 log a banner click with this scene's name and open the matching store
		// URL; 4 and any other id do nothing.
		switch (idValue) {
			case 1:
			GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Banner_D1", "src", GetSceneName());
			Application.OpenURL(Const.URL_STORE_APP_D1);
			break;
			case 2:
			GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Banner_D2", "src", GetSceneName());
			Application.OpenURL(Const.URL_STORE_APP_D2);
			break;
			case 3:
			GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Banner_D3", "src", GetSceneName());
			Application.OpenURL(Const.URL_STORE_APP_D3);
			break;
			case 4:
			break;
			case 5:
			GameObjectSingleton<AnalyticsManager>.Inst.LogEvent("Clk_Banner_D5", "src", GetSceneName());
			Application.OpenURL(Const.URL_STORE_APP_D5);
			break;
		};
	}

	public void OnClickStage(Stage targetStage)
	{
		if (targetStage.id <= Const.TOTAL_STAGES_COUNT)
		{
			// Same precedence as for levels: debug opens any unlocked stage, release opens open and
			// completed stages.
			if (Config.Debug && targetStage.state > State.Locked || targetStage.state == State.Open || targetStage.state == State.Completed)
			{
				// The levels scene gets the stage before the change so its buttons are bound when
				// it shows; a state matching no branch is ignored.
				this.gui.levels.SetCurrentStage(targetStage.id);
				GameObjectSingleton<Managers.SceneManager>.Inst.ChangeScene(typeof(LevelsScene));
			}
			else if (targetStage.state == State.Locked)
			{
				GameObjectSingleton<DialogManager>.Inst.ShowDialog("dialog_stagelocked_head", "dialog_stagelocked_desc")
					.EnableMoreGamesButton();
			}
			else if (targetStage.state == State.Missed)
			{
				GameObjectSingleton<DialogManager>.Inst.ShowDialog("dialog_stagemissed_head", "dialog_stagemissed_desc")
					.EnableMoreGamesButton();
			}
		}
		else Debug.LogError("[StagesScene] OnClickStage:" + targetStage.id);
	}
	
	public void OnClickBackButton()
	{
		GameObjectSingleton<Managers.SceneManager>.Inst.ChangeScene(typeof(MainMenuScene));
	}
	
	public override void OnHardwareBackButtonPressed()
	{
		GameObjectSingleton<Managers.SceneManager>.Inst.ChangeScene(typeof(MainMenuScene));
	}
}
