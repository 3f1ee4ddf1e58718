/*
 * Moves this object in its parent's child order so it sits just before or just after a target
 * sibling.
 */
using UnityEngine;

public class BlockTouchPanel : MonoBehaviour
{
    public void SetBefore(Transform targetTransform)
    {
        int id = targetTransform.GetSiblingIndex();
        // Taking this object out of a lower index shifts the target down by one, so the index is
        // lowered first. For example, with this at 1 and the target at 4, this lands at 3, right
        // before the target.
        if (transform.GetSiblingIndex() < id) id -= 1;

        transform.SetSiblingIndex(id);
    }

    public void SetAfter(Transform targetTransform)
    {
        int id = targetTransform.GetSiblingIndex() + 1;
        if (transform.GetSiblingIndex() < id) id -= 1;

        transform.SetSiblingIndex(id);
    }
}
