/*
 * More-games dialog. On iOS, Awake hides the first two game icons and moves the other two to x =
 * -90 and x = 90, keeping their y, so the remaining pair sits symmetric around x = 0.
 */
using UnityEngine;
using UnityEngine.UI;

// Dialog for load next D-Series games from store
public class MoreGamesDialog : DialogBase {

	public GameObject iconDoors1;
	public GameObject iconDoors2;
	public GameObject iconDoors3;
	public GameObject iconDoors5;

    #region Methods
	private void Awake()
	{
		if(Const.IS_IOS)
		{
			iconDoors1.SetActive(false);
			iconDoors2.SetActive(false);

			Vector2 tempPos3 = ((RectTransform)iconDoors3.transform).anchoredPosition;
			Vector2 tempPos5 = ((RectTransform)iconDoors5.transform).anchoredPosition;

			tempPos3.x = -90f;
			tempPos5.x = 90f;

			((RectTransform)iconDoors3.transform).anchoredPosition = tempPos3;
			((RectTransform)iconDoors5.transform).anchoredPosition = tempPos5;
		}
	}
	#endregion

	#region Abstract methods
	public override string GetDialogName()
	{
		return "Dialog_MoreGames";
	}
	#endregion
}
