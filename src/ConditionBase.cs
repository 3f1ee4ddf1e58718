/*
 * Base for conditions: subclasses supply the test, and CheckCondition fires onTrueAction only when
 * that test passes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public abstract class ConditionBase : Element
{
    [HeaderAttribute("[Condition]")]
    [FormerlySerializedAs("onAction")]
    public UnityEvent onTrueAction;

    public abstract bool IsTrueCondition();

    /// <summary>
    /// Virtual so subclasses can change what a true condition triggers.
    /// </summary>
    [ContextMenu("Action")]
    public virtual void OnConditionTrueAction()
    {
        onTrueAction.Invoke();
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
