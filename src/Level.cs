/// <summary>
/// Models one level by number. The constructor derives its stage at five levels per stage, so level
/// 7 is stage (7-1)/5+1 = 2. It also builds padded names: 7 gives "7", "07", "007" and "Level_007".
/// ReadState loads the saved state from PrefsManager, marks ids beyond Config.LevelsCount as
/// Missed, and unlocks level 1 when its saved state is below Available. Unlock and Complete set the
/// state and save it immediately.
/// </summary>
public class Level
{
    public readonly int id;                 //work copy [from 1 to Config.LevelsCount]
    public readonly int stageId;            //work copy [from 1 to Config.StagesCount]
    public State state;

    public string idStr;
    public string idShortStr;
    public string idLongStr;
    public string name;

    private const string levelAllias = "Level_";
    private PrefsManager prefs;

    public Level(int id)
    {
        this.id = id;
        this.stageId = (id - 1) / Const.LEVELS_PER_STAGE_COUNT + 1;

        InitVariables();

        prefs = PrefsManager.Inst;
    }

    private void InitVariables()
    {
        var sb = new System.Text.StringBuilder();
        sb.Append(id);
        idStr = sb.ToString();

        if (id < 10) sb.Insert(0, "0");
        idShortStr = sb.ToString();

        if (id < 100) sb.Insert(0, "0");
        idLongStr = sb.ToString();

        sb.Insert(0, levelAllias);
        name = sb.ToString();
    }

    public void ReadState()
    {
        if (id <= Config.LevelsCount)
        {
            state = prefs.GetLevelState(this);

            //первый уровень всегда открыт
            if (id == 1 && state < State.Available)
            {
                Unlock();
                return;
            }
        }
        else //this level not exist
        {
            state = State.Missed;
        }
    }

    public void Unlock()
    {
        state = State.Available;
        prefs.SetLevelState(this, state);
    }

    public void Complete()
    {
        state = State.Completed;
        prefs.SetLevelState(this, state);
    }
}
