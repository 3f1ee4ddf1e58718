/*
 * Shows a level's number and its locked, available or completed look on a button, and passes
 * clicks on to the GUI controller's levels object along with that level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Text levelIdLabel;
    public Image frameImage;
    public Image lockedIcon;
    public Image completedIcon;

    /// <summary>
    /// These hold the last drawn id and state, and Refresh touches the UI only when they differ.
    /// Starting at -1 and null makes the first Refresh draw both, unless the level's id is -1.
    /// </summary>
    private int prevLevelId = -1;
    private State? prevLevelState;
    private Level level;

    private const float LEVEL_LOCKED_ALPHA = 0.75f;

    public void SetLevel(Level level)
    {
        this.level = level;
    }

    public void Refresh()
    {
        // A state outside the three cases is cached but changes no visuals.
        if (level.state != prevLevelState)
        {
            prevLevelState = level.state;
            switch (level.state)
            {
                case State.Locked:
                    {
                        lockedIcon.SetAlpha(1);
                        completedIcon.SetAlpha(0);
                        frameImage.SetAlpha(LEVEL_LOCKED_ALPHA);
                        levelIdLabel.SetAlpha(LEVEL_LOCKED_ALPHA);
                        break;
                    }
                case State.Available:
                    {
                        lockedIcon.SetAlpha(0);
                        completedIcon.SetAlpha(0);
                        frameImage.SetAlpha(1);
                        levelIdLabel.SetAlpha(1);
                        break;
                    }
                case State.Completed:
                    {
                        lockedIcon.SetAlpha(0);
                        completedIcon.SetAlpha(1);
                        frameImage.SetAlpha(1);
                        levelIdLabel.SetAlpha(1);
                        break;
                    }
            }
        }
        if (level.id != prevLevelId)
        {
            prevLevelId = level.id;
            levelIdLabel.text = level.idShortStr;
        }
    }

    public void OnClick()
    {
        GameObjectSingleton<GUIManager>.Inst.controller.levels.OnClickLevel(level);
    }
}
