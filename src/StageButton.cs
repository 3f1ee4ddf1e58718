/*
 * Shows one stage as a button: SetStage binds the stage and its localized two-part label, Refresh
 * swaps the sprite when the stage's state has changed, and a click forwards the stage to
 * StagesScene.
 */
using Norvaren.Localization;
using UnityEngine;
using UnityEngine.UI;

public class StageButton : MonoBehaviour
{
	public Image image;
	public Text nameLabel;
	[Space(5)]
	public Sprite lockedSprite;
	public Sprite missedSprite;
	Sprite defaultSprite;
	Stage stage;
	/// <summary>
	/// Null until the first Refresh, so the first call with a stage always applies its state.
	/// </summary>
	State? prevState = null;
	
	LocalizationAdapter localizationAdapter;

	public void Awake()
	{
		this.defaultSprite = this.image.sprite;
	}

	public void SetStage(Stage targetStage)
	{
		this.stage = targetStage;
		
		// The adapter is created once and reused when the button is bound to another stage.
		if (this.localizationAdapter == null)
			this.localizationAdapter = Localize.AddRuntimeAdapter(new LocalizationAdapter(this.nameLabel, ""));
		
		this.SetLocalizationAdapterValues(this.localizationAdapter);
	}
	
	public void Refresh()
	{
		if (this.stage == null) return;
		if (this.stage.state != this.prevState)
		{
			this.prevState = this.stage.state;
			
			switch (this.stage.state)
			{
				// Completed keeps whatever sprite is current; the other cases resize the image to
				// the new sprite only when the sprite actually changes.
				case State.Completed: break;
				case State.Missed: 
					if (this.image.sprite != this.missedSprite)
					{
						this.image.sprite = this.missedSprite;
						this.image.SetNativeSize();
					}
				break;
				case State.Locked: 
					if (this.image.sprite != this.lockedSprite)
					{
						this.image.sprite = this.lockedSprite;
						this.image.SetNativeSize();
					}
				break;
				case State.Available: 
					if (this.image.sprite != this.defaultSprite)
					{
						this.image.sprite = this.defaultSprite;
						this.image.SetNativeSize();
					}
				break;
			}
		}
	}

	public void SetLocalizationAdapterValues(LocalizationAdapter adapter)
	{
		string key = string.Concat(stage.localizationId, "_split");
		adapter.Id = key;
		// Produces the id string, a blank line, then a literal {0} slot below it.
		adapter.PostFormatting = string.Format("{0}\n\n{{0}}", GameObjectSingleton<ExtraManager>.Inst.GetRomanIdById(stage.id));
		adapter.HasMultipleLines = true;
		adapter.UpdateLocalization();
	}

	public void OnClick()
	{
		GameObjectSingleton<GUIManager>.Inst.controller.stages.OnClickStage(this.stage);
	}
}
