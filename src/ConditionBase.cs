using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public abstract class ConditionBase : Element
{
    [HeaderAttribute("[Condition]")]
    [FormerlySerializedAs("onAction")]
    public UnityEvent onTrueAction;

    public abstract bool IsTrueCondition();

    [ContextMenu("Action")]
    public virtual void OnConditionTrueAction()
    {
        // Listeners added only at runtime are not counted, so they never run on their own.
        if (onTrueAction.GetPersistentEventCount() > 0)
        {
            onTrueAction.Invoke();
        }
    }

    [ContextMenu("CheckCondition")]
    public void CheckCondition ()
    {
        if(IsTrueCondition())
        {
            OnConditionTrueAction();
        }
    }
}
