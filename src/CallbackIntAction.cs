/// <summary>
/// A callback with one int, for example the direction an item was pushed in.
/// </summary>
public delegate void CallbackIntAction(int value);
