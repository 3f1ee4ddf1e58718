/*
 * Light switch scene. Toggling flips isLightEnabled, raises the ShowDarkDoor or HideDarkDoor stage
 * event, and swaps normal visuals for dark ones. The roller-picked-up and board-painted flags
 * decide which versions appear. PaintBoard updates whichever board view matches the current light.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle038 : Element
{
	private bool isRollerPickedUp;

	private bool isBoardPainted;

	public LevelController levelController;

	public Element bgDark;

	public Element board;

	public Element boardPainted;

	public Element boardDarkPainted;

	public InventoryItem roller;

	public Element rollerDark;

	public Element keyboardDark;

	public DOTweenAnimation lightButtonTween;

	public AudioClip lightButtonSound;

	private bool isLightEnabled;

	private void Awake()
	{
	}

	public void ToggleLight()
	{
		if (!isLightEnabled)
		{
			LightOn();
		}
		else
		{
			LightOff();
		}
		SFXManager.Inst.PlayCustomSound(lightButtonSound);
	}

	private void LightOn()
	{
		isLightEnabled = true;
		lightButtonTween.DORestart(false);
		levelController.StageEventActionById("ShowDarkDoor");
		bgDark.Show(0f);
		keyboardDark.Show(0f);
		// A picked-up roller has no dark version to show.
		if (!isRollerPickedUp)
		{
			rollerDark.Show(0f);
		}
		if (isBoardPainted)
		{
			boardDarkPainted.Show(0f);
		}
		if (isBoardPainted)
		{
			boardPainted.Hide(0f);
		}
		else
		{
			board.Hide(0f);
		}
	}

	private void LightOff()
	{
		isLightEnabled = false;
		lightButtonTween.DOPlayBackwards();
		levelController.StageEventActionById("HideDarkDoor");
		bgDark.Hide(0f);
		keyboardDark.Hide(0f);
		if (!isRollerPickedUp)
		{
			rollerDark.Hide(0f);
		}
		if (isBoardPainted)
		{
			boardDarkPainted.Hide(0f);
		}
		if (isBoardPainted)
		{
			boardPainted.Show(0f);
		}
		else
		{
			board.Show(0f);
		}
	}

	/// <summary>
	/// With the light on, only the dark painted overlay is shown, because LightOn already hid the
	/// plain board; LightOff later shows boardPainted.
	/// </summary>
	public void PaintBoard()
	{
		isBoardPainted = true;
		if (isLightEnabled)
		{
			boardDarkPainted.Show(0f);
		}
		else
		{
			board.Hide(0f);
			boardPainted.Show(0f);
		}
	}

	public void OnRollerPickedUp()
	{
		isRollerPickedUp = true;
	}
}
