/*
 * Forwards Reset to the IReset component on each listed object. The lookup runs once, in Awake or
 * on the first Reset if that comes earlier.
 */
using UnityEngine;

public class Resetter : MonoBehaviour, IReset
{
    [SerializeField]
    public GameObject[] objects;

    private IReset[] resetList;

    public void Awake()
    {
        if (resetList == null)
        {
            Init();
        }
    }

    /// <summary>
    /// The list is cached, so changing objects later has no effect until Init runs again.
    /// </summary>
    public void Init()
    {
        int len = objects.Length;
        resetList = new IReset[len];

        for (int i = 0; i < len; i++)
        {
            // An object without an IReset gives a null entry here, which Reset skips.
            resetList[i] = objects[i].GetComponent<IReset>();
        }
    }

    public void Reset()
    {
        if (resetList == null)
        {
            Init();
        }

        foreach (var resettable in resetList)
        {
            if (resettable != null) resettable.Reset();
        }
    }
}
