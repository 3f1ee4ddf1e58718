/*
 * A reusable dialog whose header, description and two button labels are set as localization ids,
 * with one or two buttons and a chain of callbacks for each button. Clear resets it to two
 * buttons, placeholder ids and callbacks that only hide the dialog. The setters then change ids,
 * layout and callbacks. Show refreshes all four localized texts and then lets the base dialog
 * appear.
 */
using UnityEngine;
using UnityEngine.UI;
using Norvaren.Localization;

public class CustomDialog : DialogBase
{
    public Text headerText;
    public Text descText;
    public RectTransform button1;
    public RectTransform button2;
    public Text button1Text;
    public Text button2Text;
    public GameObject moreGamesButton;

    [Header("Localization Adapters")]
    public LocalizationAdapterSceneWrapper headerLocalizationSceneAdapter;
    public LocalizationAdapterSceneWrapper descLocalizationSceneAdapter;
    public LocalizationAdapterSceneWrapper button1LocalizationSceneAdapter;
    public LocalizationAdapterSceneWrapper button2LocalizationSceneAdapter;

    /// <summary>
    /// Filled on the first SetButtonsCount call with the two buttons' starting anchored positions,
    /// so the two-button layout can be restored later.
    /// </summary>
    private Vector2[] buttonPositions = null;
    private int curButtonsCount = 0;

    public event CallbackAction button1Events;
    public event CallbackAction button2Events;

    public override string GetDialogName()
    {
        return "Dialog_Custom";
    }

    public override void Show(string dialogShowSource = "null")
    {
        // localization after OnEnabled callback
        headerLocalizationSceneAdapter.localizationAdapter.UpdateLocalization();
        descLocalizationSceneAdapter.localizationAdapter.UpdateLocalization();
        button1LocalizationSceneAdapter.localizationAdapter.UpdateLocalization();
        button2LocalizationSceneAdapter.localizationAdapter.UpdateLocalization();

        base.Show(dialogShowSource);
    }

    public void Clear()
    {
        // Restores the two-button layout first, so the second button is active and both buttons
        // sit at their stored positions.
        SetButtonsCount(2);

        SetHeaderText("-");
        SetDescText("-");
        // Button texts are localization ids, not display text.
        SetButton1Text("label_ok");
        SetButton2Text("label_cancel");

        // Each clear leaves Hide as the only callback, so a click closes the dialog unless more
        // events are added.
        ClearButton1Events();
        ClearButton2Events();

        moreGamesButton.SetActive(false);
    }

    public void SetHeaderText(string text)
    {
        // Only the id is stored here. The visible text changes when the adapter updates, which
        // Show does.
        headerLocalizationSceneAdapter.localizationAdapter.Id = text;
    }

    public void SetDescText(string text)
    {
        descLocalizationSceneAdapter.localizationAdapter.Id = text;
    }

    public void SetButton1Text(string text)
    {
        button1LocalizationSceneAdapter.localizationAdapter.Id = text;
    }

    public void SetButton2Text(string text)
    {
        button2LocalizationSceneAdapter.localizationAdapter.Id = text;
    }

    /// <summary>
    /// Counts other than 1 or 2 leave the layout as it is.
    /// </summary>
    public void SetButtonsCount(int count)
    {
        if (buttonPositions == null)
        {
            buttonPositions = new Vector2[2];
            buttonPositions[0] = button1.anchoredPosition;
            buttonPositions[1] = button2.anchoredPosition;
        }
        
        if (count != curButtonsCount)
        {
            if (count == 1)
            {
                // With one button, the first button is centered at x 0 and keeps its original
                // height, and the second button is hidden.
                button1.anchoredPosition = new Vector2(0f, buttonPositions[0].y);
                button2.gameObject.SetActive(false);
            }
            else if (count == 2)
            {
                button1.anchoredPosition = buttonPositions[0];
                button2.anchoredPosition = buttonPositions[1];

                button2.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Added callbacks run after the Hide callback that a clear installs, in the order they were
    /// added.
    /// </summary>
    public void AddButton1Event(CallbackAction buttonEvent)
    {
        button1Events += buttonEvent;
    }

    public void AddButton2Event(CallbackAction buttonEvent)
    {
        button2Events += buttonEvent;
    }

    public void ClearButton1Events()
    {
        button1Events = null;
        button1Events += Hide;
    }

    public void ClearButton2Events()
    {
        button2Events = null;
        button2Events += Hide;
    }

    public void OnClickButton1()
    {
        // The event is null only if no clear has run and nothing was added.
        if (button1Events != null) button1Events();
    }

    public void OnClickButton2()
    {
        if (button2Events != null) button2Events();
    }
    
    public void EnableMoreGamesButton()
    {
        moreGamesButton.SetActive(true);
    }

    public void OnClickMoreGamesButton()
    {
        // Passes this dialog's name, Dialog_Custom, as the source.
        GameObjectSingleton<DialogManager>.Inst.ShowMoreGamesDialog(GetDialogName());
    }
    
}
