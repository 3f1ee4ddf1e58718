/*
 * Gathers input strings into curPass, lower-cased, and compares them with password, raising
 * onAdding, onError or onSuccess. Default mode checks at full length, or on every addition when
 * checkEachTime is set. Sequence mode checks every prefix but tolerates an extra repeat of the
 * leading character. DefaultInt and Debug only raise onAdding. Because input is lower-cased, only
 * a lower-case password can match.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PasswordListener : Element
{
    public EventTrigger.TriggerEvent onSuccess = new EventTrigger.TriggerEvent();
    public EventTrigger.TriggerEvent onError = new EventTrigger.TriggerEvent();
    public EventTrigger.TriggerEvent onAdding = new EventTrigger.TriggerEvent();
    public string password;

    [Tooltip("ForDebugOnly"), SerializeField]
    private string curPass;
    public bool checkEachTime;
    public Mode mode;

    private string firstSymbol;
    private int firstSymbolCount;

    public string Password
    {
        get { return password; }
    }

    public string CurPass
    {
        get { return curPass; }
    }

    public enum Mode
    { 
        Default        = 0,
        DefaultInt     = 1,
        Sequence       = 10,
        Debug          = 100
    }

    public void Awake()
    {
        switch (mode)
        {
            case Mode.Default:
                break;
            case Mode.Sequence:
                // Counts the run of identical leading characters. For example, "aab" gives
                // firstSymbol "a" and firstSymbolCount 2, which Sequence mode uses to absorb a
                // surplus repeat.
                if (password.Length > 0)
                {
                    char c = password[0];
                    firstSymbolCount = 0;
                    for (int i = 0; i < password.Length; i++)
                    {
                        if (password[i] != c)
                        {
                            break;
                        }
                        firstSymbolCount++;
                    }
                    firstSymbol = c.ToString();
                }
                else
                {
                    Debug.LogWarning("]PasswordListener] password is empty!");
                }
                break;
        }
    }

    public void Add(string value)
    {
        AddStringValue(value);
    }

    public void AddValue(Value value)
    {
        AddStringValue(value.String);
    }

    private void AddStringValue(string value)
    {
        curPass += value.ToLowerInvariant();

        switch (mode)
        {
            case Mode.Default:
                // With checkEachTime, any partial entry that is not a prefix of password fails at
                // once. An entry longer than password also fails here.
                if (checkEachTime && curPass.Length != password.Length)
                {
                    if (password.StartsWith(curPass))
                    {
                        OnAdding();
                        return;
                    }

                    Error();
                    break;
                }

                if (curPass.Length != password.Length)
                {
                    OnAdding();
                    return;
                }

                if (curPass == password)
                {
                    Success();
                }
                else
                {
                    Error();
                }
                break;
            case Mode.Sequence:
                // Traced with password "aab" and inputs a, a, a: "aaa" is not a prefix,
                // firstSymbolCount 2 equals length minus 1, and the value is "a". The last "a" is
                // dropped, curPass stays "aa" and no event is raised. Any other mismatch is an
                // error.
                if (!password.StartsWith(curPass))
                {
                    if (firstSymbolCount == (curPass.Length - 1) && value.ToLowerInvariant() == firstSymbol)
                    {
                        curPass = curPass.Remove(curPass.Length - 1);
                    }
                    else
                    {
                        Error();
                    }
                    break;
                }

                if (curPass.Length != password.Length)
                {
                    OnAdding();
                    return;
                }

                if (curPass == password)
                {
                    Success();
                }
                else
                {
                    Error();
                }
                break;
            // DefaultInt and Debug land here, so input only accumulates and never succeeds or
            // fails.
            default:
                OnAdding();
                break;
        }
    }

    public void Reset()
    {
        curPass = "";
    }

    public void Success()
    {
        // The event is raised before curPass is cleared, so the log and listeners still see the
        // full entry.
        OnSuccess();
        Reset();
    }

    public void Error()
    {
        OnError();
        Reset();
    }

    public void OnSuccess()
    {
        Log.log("[Password] OnSuccess: {0}", curPass);
        onSuccess.Invoke(null);
    }

    public void OnError()
    {
        Log.log("[Password] OnError: {0}", curPass);
        onError.Invoke(null);
    }

    public void OnAdding()
    {
        onAdding.Invoke(null);
    }
}
