/*
 * Runs one stage's exit. The exit trigger either opens on a click or waits for a key entity. The
 * door then opens by an Animator trigger or by DOTween animations, with a door sound and, outside
 * edit mode, level completion. In edit level mode, Start finds the level and exit controllers in
 * the scene itself and starts the stage background sound. OnExitOpened plays the success sound and
 * shows the exit controller.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StageController : Element
{
    public int stageId;
    public GameObject exitTrigger;
    public GameObject door1;
    public GameObject door2;
    public AudioClip bgSound;

    /// <summary>
    /// Hidden in the inspector. It is set from outside, or found in Start in edit mode.
    /// </summary>
    [HideInInspector]
    public LevelController levelController;
    [HideInInspector]
    public ExitController exitController;

    private Animator animator;
    private AudioSource doorAudio;
    private bool isExitOpened = false;

    public void Awake()
    {
        animator = GetComponent<Animator>();
        doorAudio = GetComponent<AudioSource>();
    }

    public void Start()
    {
        if (Config.EditLevelMode)
        {
            levelController = GameObject.Find("PanelLevels").GetComponentInChildren<LevelController>();
            // The exit controller is taken from the first child of the object named Objects.
            exitController = GameObject.Find("Objects").transform.GetChild(0).GetComponent<ExitController>();

            Config.EditLevel = levelController.levelId;
            exitController.levelId = levelController.levelId;

            SFXManager.Inst.PauseBgMusic();
            SFXManager.Inst.PlayStageBg(bgSound);
        }
    }

    public void SetKeyForExit(Entity key)
    {
        // With a key, clicks on the trigger are disabled and an EntityListener waiting for that
        // key takes over. With null, the click trigger is used.
        exitTrigger.GetComponent<EventTrigger>().enabled = !key;
        exitTrigger.GetComponent<EntityListener>().enabled = key;

        if (key) exitTrigger.GetComponent<EntityListener>().targetEntity = key;
    }

    public void OpenExit()
    {
        if (Config.EditLevelMode)
        {
            MonoBehaviour.print(String.Format("__________________________________\n[EditMode] *** LEVEL {0} OPENED ****\n", levelController.levelId));
        }
        else
        {
            levelController.OnLevelCompleted();
        }
        
        // An Animator on the stage takes precedence. The DOTween doors are used only when there is
        // no Animator, and door2 is optional.
        if (animator)
        {
            animator.SetTrigger("open");
        }
        else
        {
            door1.GetComponent<DOTweenAnimation>().DOPlay();

            if (door2) door2.GetComponent<DOTweenAnimation>().DOPlay();
        }

        doorAudio.Play();
    }

    /// <summary>
    /// OpenExit doesn't call this, so it has to be triggered separately.
    /// </summary>
    public void OnExitOpened()
    {
        SFXManager.Inst.PlayLevelSuccess();
        exitController.Show();
    }

    public void EnableExitTrigger()
    {
        exitTrigger.SetActive(true);
    }

    public void DisableExitTrigger()
    {
        exitTrigger.SetActive(false);
    }

    public void OnClickExitTrigger()
    {
        // The trigger is hidden first so it can't be clicked again while the exit opens.
        DisableExitTrigger();
        OpenExit();
    }

    public GameObject FindObject(string objectName)
    {
        // Searches by name or path under this stage only. A name that isn't found ends in a null
        // reference.
        return transform.Find(objectName).gameObject;
    }

    public void EnableObject(string objectName)
    {
        FindObject(objectName).SetActive(true);
    }

    public void DisableObject(string objectName)
    {
        FindObject(objectName).SetActive(false);
    }

    public void EventActionById(string name)
    {
        adapter.events.ActionById(name);
    }

    public void SetDoorSprite(Sprite sprite)
    {
        door1.GetComponent<Image>().sprite = sprite;
    }
}
