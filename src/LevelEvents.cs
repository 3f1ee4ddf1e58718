/*
 * Gives inspector UnityEvents, such as those on LevelController, plain instance methods that
 * forward to the InventoryManager and SFXManager singletons. LevelController requires this
 * component on the same object, so these targets are always available beside it.
 */
using UnityEngine;

public class LevelEvents : MonoBehaviour
{
    #region Inventory

    public void InventoryDeactivateActiveSlot()
    {
        InventoryManager.Inst.DeactivateActiveSlot();
    }

    public void InventoryRemoveActiveItem()
    {
        InventoryManager.Inst.RemoveActiveItem();
    }

    public bool InventoryIsFull()
    {
        // Reads the flag at call time; nothing is cached here.
        return InventoryManager.Inst.IsFull;
    }

    #endregion

    #region SFXs

    public void PlaySoundCustom(AudioClip audioClip)
    {
        SFXManager.Inst.PlayCustomSound(audioClip);
    }

    public void PlaySoundSimpleHit()
    {
        SFXManager.Inst.PlayGameSimpleHit();
    }

    public void PlaySoundPuzzleFadeIn()
    {
        SFXManager.Inst.PlayPuzzleFadeIn();
    }

    public void PlaySoundPuzzleFadeOut()
    {
        SFXManager.Inst.PlayPuzzleFadeOut();
    }

    public void PlaySoundPuzzleSolution()
    {
        SFXManager.Inst.PlayPuzzleSolution();
    }

    #endregion
}
