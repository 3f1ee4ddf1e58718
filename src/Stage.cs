/*
 * Builds a stage's localization key and zero-padded name from its id, then loads and saves its
 * progress state through the shared prefs manager, opening stage 1 on read if it is below
 * Available.
 */
using System.Text;

public class Stage {
    public int id;

    public string name;
    public State state;

    public readonly string localizationId;
    private const string stageAllias = "Stage_";
    private PrefsManager prefs;
    

    public Stage(int id) {
        this.id = id;
        localizationId = string.Format("stage_{0:00}_name", id);
        InitVariables(); 
        prefs = GameObjectSingleton<PrefsManager>.Inst;
    }

    private void InitVariables() {
        StringBuilder stringBuilder = new StringBuilder();
        // Id 7 becomes "Stage_07"; ids of 10 or more get no padding.
        if (id < 10) {
            stringBuilder.Append("0");
        }

        stringBuilder.Append(id);
        stringBuilder.Insert(0, stageAllias);
        name = stringBuilder.ToString();
    }

    public void ReadState() {
        state = prefs.GetStageState(this);
        // Relies on State's ordering; Unlock also writes the state back to prefs.
        if (id == 1 && state < State.Available) {
            Unlock();
        }
    }

    public void Unlock() {
        state = State.Available;
        prefs.SetStageState(this, state);
    }
}
