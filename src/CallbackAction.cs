/// <summary>
/// A parameterless callback, run when an action (a dialog, a loading, a turn) has finished.
/// </summary>
public delegate void CallbackAction();
