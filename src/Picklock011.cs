/*
 * Animates the picklock for one pin step as a DOTween sequence: slide the image over the pin,
 * rotate to a pick angle, step the pin, swing to a hook angle, return to the start rotation, then
 * restore the pin's touch and report completion.
 */
using DG.Tweening;
using UnityEngine;

public class Picklock011 : MonoBehaviour
{
    public Transform image;
    public CallbackAction onActionCompleted;
    
    public AudioClip moveSound;

    [Header("For 033 Level")]
    public bool isLevel033;
    
    private float startRotationZ;

    private void Awake()
    {
        // Saved once so each sequence can return to the rest angle.
        startRotationZ = transform.localRotation.eulerAngles.z;
    }

    public void MoveTo(Item011 item, bool toUp)
    {
        var dir = toUp ? 1 : -1;
        
        // Angles come from the pin's id and its step, which PrepareNextStep has already updated.
        // With maxStep 4, step 2, id 1 and toUp true, the offset is 4, the pick angle -14 and the
        // hook angle -3.8 degrees.
        var lastItemStep = 1 + (item.maxStep - item.step);
        var offsetFromStart = lastItemStep + dir;
        
        var pickRotation = -4f * offsetFromStart + item.id * 2;
        var hookRotation = pickRotation + 12 * dir - dir * item.id * 1.8f;

        DOTween.Sequence()
            .Append(image
                .DOMoveX(item.worldPos.x + 0.2f, 0.3f))
            .Append(transform
                .DOLocalRotate(new Vector3(0, 0, pickRotation), 0.3f))
            .AppendCallback(() =>
            {
                item.StepAction(toUp, isLevel033);
                SFXManager.Inst.PlayCustomSound(moveSound);
            })
            .Append(transform
                .DOLocalRotate(new Vector3(0, 0, hookRotation), 0.3f)
                .SetEase(Ease.InSine))
            .Append(transform
                .DOLocalRotate(new Vector3(0, 0, startRotationZ), 0.3f))
            .AppendCallback(() =>
            {
                item.adapter.touchable.EnableTouch();
                onActionCompleted();
            });
    }
}
