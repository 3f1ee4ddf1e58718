/// <summary>
/// The state of a level or a stage, saved as an int in PlayerPrefs. A missing key reads as 0,
/// which PrefsManager maps to Locked. The order matters: callers compare with &lt; and &gt;=.
/// Available and Unlocked are other names of Open.
/// </summary>
public enum State
{
    Locked = 1,
    Open = 2,
    Available = Open,
    Unlocked = Open,
    Completed = 3,
    Missed = 4,
}
