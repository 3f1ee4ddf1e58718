/// <summary>
/// A callback with one flag, for example whether a rewarded video was watched to the end.
/// </summary>
public delegate void CallbackBoolAction(bool value);
