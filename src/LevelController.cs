/*
 * Per-level component whose inspector-wired UnityEvents fire on awake, start, show, solve and
 * completion. It forwards level scripts' requests about the exit, stage objects and door sprite to
 * its StageController. In level-edit mode Start finds that stage by name and shows the level at
 * once. Otherwise stageController must be assigned by other code before any forwarding call runs.
 * Completion flags success and notifies LevelManager, and the show time is kept so the play
 * duration can be measured.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(LevelEvents))]
public class LevelController : MonoBehaviour
{
    public int levelId;

    [HideInInspector]
    public StageController stageController;

    public bool IsSuccess { get { return isSuccess; } }

    [Space(5)]
	[SerializeField] private UnityEvent onAwake = new UnityEvent();
	[SerializeField] private UnityEvent onStart = new UnityEvent();
	[SerializeField] private UnityEvent onLevelShow = new UnityEvent();
    [SerializeField] private UnityEvent onLevelSolved = new UnityEvent();
    [SerializeField] private UnityEvent onLevelCompleted = new UnityEvent();

    private float startLevelTimeMark;
    private bool isSuccess;

    public void Awake()
	{
        onAwake.Invoke();
	}

    public void Start()
	{
        if(Config.EditLevelMode)
        {
            // Edit mode loads a level scene alone, so the stage is located by its scene object
            // name here.
            var stageName = ExtraManager.Inst.GetStageNameByLevelId(this.levelId);
            var stageObj = GameObject.Find(stageName);

            if (!stageObj)
            {
                Debug.LogErrorFormat("Stage object <b>{0}</b> for level <b>{1}</b> - not found!", stageName, this.levelId);
            }
            else
            {
                stageController = stageObj.GetComponent<StageController>();
            }
        }

        onStart.Invoke();

        if (Config.EditLevelMode)
        {
            OnLevelShowed();
        }
    }

    #region Exit (in Door)

    public void ExitSetKey(Entity key)
    {
        stageController.SetKeyForExit(key);
    }

    public void ExitEnableTrigger()
    {
        stageController.EnableExitTrigger();
    }

    /// <summary>
    /// CancelInvoke first, so repeated calls restart the delay instead of queuing several opens.
    /// The string must match the ExitOpen method name.
    /// </summary>
    public void ExitOpenDelayed(float delay)
    {
        CancelInvoke("ExitOpen");
        Invoke("ExitOpen", delay);
    }

    public void ExitOpen()
    {
        stageController.OpenExit();
    }

    #endregion

    #region Stage

    public void StageEnableObject(string name)
    {
        stageController.EnableObject(name);
    }

    public void StageDisableObject(string name)
    {
        stageController.DisableObject(name);
    }

    public void StageEventActionById(string name)
    {
        stageController.EventActionById(name);
    }

    public void StageMoveObjectToLevel(string objectNameAndSibling)
    {
        var name = objectNameAndSibling;
        var sibling = -1;
        // Accepts "name" or "name, index". The index is read from two characters after the comma,
        // so exactly one separator character is expected. For example, "Door, 3" makes Door a
        // child of this level at sibling index 3. Without a comma the object stays last among its
        // new siblings, and a non-numeric index makes int.Parse throw.
        var commaIndex = objectNameAndSibling.IndexOf(",");
        if (commaIndex != -1)
        {
            name = objectNameAndSibling.Substring(0, commaIndex);

            var siblingStart = commaIndex + 2;
            sibling = int.Parse(objectNameAndSibling.Substring(commaIndex + 2, objectNameAndSibling.Length - siblingStart));
        }

        var objectTransform = stageController.FindObject(name).transform;
        objectTransform.SetParent(transform);
        if (sibling != -1) objectTransform.SetSiblingIndex(sibling);
    }

    public void StageSetDoorSprite(Sprite sprite)
    {
        stageController.SetDoorSprite(sprite);
    }

    #endregion

    #region Level

    public void OnLevelShowed()
    {
        // CalculateLevelDuration measures from this moment, so each show resets the timer.
        SetStartLevelTimeMark();
        onLevelShow.Invoke();
    }

    public void OnLevelSolved()
    {
        onLevelSolved.Invoke();
    }

    public void OnLevelCompleted()
    {
        // Set before the events fire, so handlers and LevelManager already see IsSuccess as true.
        isSuccess = true;
        onLevelCompleted.Invoke();
        LevelManager.Inst.OnLevelCompleted();
    }

    #endregion

    private void SetStartLevelTimeMark()
    {
        startLevelTimeMark = Time.time;
    }

    public float CalculateLevelDuration()
    {
        // Seconds since the last show, rounded to two decimals: shown at 10.0 and called at
        // 25.4567 gives 15.46.
        return (float)Math.Round(Time.time - startLevelTimeMark, 2);
    }
}
