/*
 * Gives UI objects one set of inspector-callable actions for moving, showing, fading, playing
 * audio and running DOTween animations. Every component is reached through adapter, which must be
 * assigned before any member is used. Fades go through the adapter's canvas group when present,
 * otherwise its image. One fadeTween field is killed before each new fade, so overlapping calls do
 * not fight. Custom animation playback rebuilds tweens from DOTweenAnimation settings and tracks
 * them until killed.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

[SelectionBase]
public class Element : MonoBehaviour
{
    [HideInInspector]
    public S2DAdapter adapter;

    /* Common */

    public RectTransform rect { get { return (RectTransform)transform; } }

    /// <summary>
    /// Anchored position, relative to the anchors; worldPos below is the transform's world position
    /// instead.
    /// </summary>
    public Vector2 pos { get { return rect.anchoredPosition; } set { rect.anchoredPosition = value; } }
    public float posX { get { return pos.x; } set { pos = new Vector2(value, pos.y); } }
    public float posY { get { return pos.y; } set { pos = new Vector2(pos.x, value); } }

    public Vector3 worldPos { get { return transform.position; } set { transform.position = value; } }

    /// <summary>
    /// Only the z Euler angle changes, and x and y are kept. Reading goes through eulerAngles, so
    /// setting -90 reads back as 270.
    /// </summary>
    public float rotation { get { return rect.localRotation.eulerAngles.z; } set { Vector3 euler = rect.localRotation.eulerAngles; euler.z = value; rect.localRotation = Quaternion.Euler(euler); } }
    public float worldRotation { get { return rect.rotation.eulerAngles.z; } set { Vector3 euler = rect.rotation.eulerAngles; euler.z = value; rect.rotation = Quaternion.Euler(euler); } }

    public AudioSource audio { get { return adapter.audio; } }

    public Image image { get { return adapter.image; } }

    public bool hasTouchableOrImage { get { return adapter.hasTouchable || adapter.image; } }

    /// <summary>
    /// Uses the adapter's touchable component first, then the image's raycastTarget. With neither,
    /// it logs an error, and get returns false while set does nothing.
    /// </summary>
    public bool touchable 
    { 
        get 
        {
            if(adapter.hasTouchable) return adapter.touchable.touchable;
            if(adapter.image) return adapter.image.raycastTarget;
            Debug.LogError("[Element] Error: on get touchable");
            return false;
        } 
        set  
        {
            if(adapter.hasTouchable) { adapter.touchable.touchable = value; return; }
            if(adapter.image) { adapter.image.raycastTarget = value; return; }
            Debug.LogError("[Element] Error: on set touchable");
        } 
    }
    public void EnableTouch() { touchable = true; }
    public void DisableTouch() { touchable = false; }

    public bool isElement { get { return adapter.hasElement; } }
    public bool isTouchable { get { return adapter.hasTouchable; } }
    public bool isEntity { get { return adapter.hasEntity; } }
    public bool isItem { get { return adapter.hasItem; } }

    /// <summary>
    /// Flips activeSelf, the object's own flag, regardless of whether its parents are active.
    /// </summary>
    public void ToggleEnableObject() { gameObject.SetActive(!gameObject.activeSelf); }
    public void EnableObject() { gameObject.SetActive(true); }
    public void DisableObject() { gameObject.SetActive(false); }

    public void SetIndex(int index) { transform.SetSiblingIndex(index); }
    public void SetIndexAsFirst() { transform.SetAsFirstSibling(); }
    public void SetIndexAsLast() { transform.SetAsLastSibling(); }
    
    #region MOVE POSITION

    /// <summary>
    /// Expects "x,y"; a string without a comma makes Substring throw. Convert.ToSingle uses the
    /// current culture's decimal separator. For "2,-1", each frame moves by (2,-1) * dt * 30, so at
    /// 60 fps that is (1,-0.5) per frame, or (60,-30) per second.
    /// </summary>
    public void MoveDeltaTime(string delta)
    {
        float dt = Time.deltaTime;

        int sep = delta.IndexOf(',');
        float x = System.Convert.ToSingle(delta.Substring(0, sep));
        float y = System.Convert.ToSingle(delta.Substring(sep+1));

        Vector2 deltaV2 = new Vector2(x, y) * dt * 30; // Normal speed coef
        Move(deltaV2);
    }
    public void Move(float deltaX, float deltaY)
    {
        Move(new Vector2(deltaX, deltaY));
    }

    public void Move(Vector2 delta)
    {
        rect.anchoredPosition += delta;
    }

    /// <summary>
    /// Copies the anchored position, world rotation and local scale from the target.
    /// </summary>
    public void SetTransformValues(RectTransform targetRect)
    {
        rect.anchoredPosition = targetRect.anchoredPosition;
        rect.rotation = targetRect.rotation;
        rect.localScale = targetRect.localScale;
    }

    public void SetPosition(string pos)
    {
        int sep = pos.IndexOf(',');
        float x = System.Convert.ToSingle(pos.Substring(0, sep));
        float y = System.Convert.ToSingle(pos.Substring(sep+1));

        SetPosition(x, y);
    }

    public void SetPosition(RectTransform targetRect)
    {
        SetPosition(targetRect.anchoredPosition);
    }

    public void SetPosition(Value value)
    {
        SetPosition(value.Vector2);
    }

    /// <summary>
    /// Keeps the current y and replaces only x.
    /// </summary>
    public void SetPositionX( float x) 
    {
        Vector2 pos = this.pos;
        pos.x = x;
        SetPosition(pos);
    }
    public void SetPositionY( float y)
    {
        Vector2 pos = this.pos;
        pos.y = y;
        SetPosition(pos);
    }

    public void SetPosition( float x, float y)
    {
        SetPosition(new Vector2(x, y));
    }

    public void SetPosition( Vector2 pos) 
    {
        rect.anchoredPosition = pos;
    }

    #endregion

    #region AUDIO

    public void PlayAudio()
    {
        audio.Play();
    }

    /// <summary>
    /// The delay is in seconds, counted by the AudioSource.
    /// </summary>
    public void PlayAudioDelayed(float delay) 
    { 
        audio.PlayDelayed(delay);
    }

    #endregion

    #region IMAGE
    public void EnableImage()
    {
        adapter.image.enabled = true;
    }
    
    public void DisableImage()
    {
        adapter.image.enabled = false;
    }
    #endregion

    #region FADING

    private Tween fadeTween;
    private const float defFadeDuration = 0.5f;

    /// <summary>
    /// Invoke finds the parameterless private overload by name after delay seconds. That overload
    /// passes 0, so the fade uses the 0.5 s default.
    /// </summary>
    public void ShowDelayed(float delay) { Invoke("ShowDelayed", delay); }
    public void HideDelayed(float delay) { Invoke("HideDelayed", delay); }

    private void ShowDelayed() { Show(0); }
    private void HideDelayed() { Hide(0); }

    /// <summary>
    /// The object is activated before fading, because a tween on an inactive object would not be
    /// visible. A duration of 0 selects the 0.5 s default.
    /// </summary>
    public void Show(float duration)
    {
        EnableObject();
        if (duration == 0) duration = defFadeDuration;
        FadeIn(duration);
    }
        

    public void Hide(float duration)
    {
        if (duration == 0) duration = defFadeDuration;

        // Killing the running fade first keeps two tweens from driving alpha at once. A killed
        // Hide does not reach OnComplete, so the object stays active.
        if (fadeTween != null && fadeTween.IsActive()) fadeTween.Kill();

        if(adapter.canvasGroup)
        {
            // The object is deactivated only when the fade-out finishes.
            fadeTween = adapter.canvasGroup.DOFade(0.0f, duration)
                .SetEase(Ease.OutSine)
                .OnComplete(DisableObject);
            return;
        }

        // Without a canvas group, an image is required here.
        fadeTween = adapter.image.DOFade(0.0f, duration)
            .SetEase(Ease.OutSine)
            .OnComplete(DisableObject);
    }


    public void FadeIn( float duration)
    {
        if (duration == 0) duration = defFadeDuration;
        
        if(adapter.canvasGroup)
        {
            // Alpha is reset to 0 only when fully opaque. A partly faded element fades up from its
            // current alpha, so an interrupted Hide reverses smoothly.
            if(adapter.canvasGroup.alpha == 1)
                adapter.canvasGroup.alpha = 0;
        }
        else
        {
            if(adapter.image.color.a == 1)
            {
                var col = adapter.image.color;
                col.a = 0;
                adapter.image.color = col;
            }
        }

        if(fadeTween != null && fadeTween.IsActive()) 
            fadeTween.Kill();

        if(adapter.canvasGroup)
        {
            fadeTween = adapter.canvasGroup.DOFade(1.0f, duration)
                .SetEase(Ease.InSine);
            return;
        }

        fadeTween = adapter.image.DOFade(1.0f, duration)
            .SetEase(Ease.InSine);
    }

    /// <summary>
    /// Same fade as Hide, but the object stays active at zero alpha.
    /// </summary>
    public void FadeOut( float duration)
    {
        if (duration == 0) duration = defFadeDuration;

        if (fadeTween != null && fadeTween.IsActive()) fadeTween.Kill();

        if(adapter.canvasGroup)
        {
            fadeTween = adapter.canvasGroup.DOFade(0.0f, duration)
                .SetEase(Ease.OutSine);
            return;
        }

        fadeTween = adapter.image.DOFade(0.0f, duration)
            .SetEase(Ease.OutSine);
    }

    /// <summary>
    /// Does nothing when there is no image; SetImageAlpha below assumes one exists.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        if(adapter.image)
        {
            var col = adapter.image.color;
            col.a = alpha;

            adapter.image.color = col;
        }
    }

    public void SetImageAlpha(float value)
    {
        var col = adapter.image.color;
        col.a = value;
        adapter.image.color = col;
    }

    #endregion

    /// <summary>
    /// Holds tweens built by DOPlayAnimation while they are alive; each removes itself from the
    /// list when killed.
    /// </summary>
    private System.Collections.Generic.List<Tween> customTweens = new System.Collections.Generic.List<Tween>();

    public void DORewindAndPlayById(string id)
    {
		// Rewinding first makes the tweens start from their initial values and not from where they
		// stopped.
		adapter.animation.DORewind();
		adapter.animation.DOPlayById(id);
	}

    public bool isCustomTweensPlaying()
    {
        return customTweens.Any(tween=>tween.IsPlaying());
    }

    public void DORestart(string id)
    {
        DOTweenAnimation anim = GetAnimationById(id);
        DOPlayAnimation(anim, false);
    }

    public void DOPlayRelative(string id)
    {
        DOTweenAnimation anim = GetAnimationById(id);
        DOPlayAnimation(anim, true);
    }

    /// <summary>
    /// A null or empty id selects the adapter's default animation. Otherwise it returns the first
    /// entry in adapter.animations whose id matches, or null when none does.
    /// </summary>
    private DOTweenAnimation GetAnimationById(string id)
    {
        DOTweenAnimation anim;

        if(string.IsNullOrEmpty(id))
        {
            anim = adapter.animation;
        }
        else
        {
            anim = null;
            
            foreach(DOTweenAnimation candidate in adapter.animations)
            {
                if(candidate.id == id)
                {
                    anim = candidate;
                    break;
                }
            }
        }

        return anim;
    }

    /// <summary>
    /// Builds a fresh tween on this transform from the animation's settings, not from its own
    /// tweens. Only Move, LocalMove, Rotate, LocalRotate and Scale produce one; Color, Fade, Text
    /// and other types play nothing.
    /// </summary>
    private void DOPlayAnimation(DOTweenAnimation anim, bool relative)
    {
        Tween tween = null;

        switch (anim.animationType)
        {
            // optionalBool0 is passed as DOTween's snapping flag.
            case DOTweenAnimationType.Move:         tween = transform.DOMove(anim.endValueV3, anim.duration, anim.optionalBool0); break;
            case DOTweenAnimationType.LocalMove:    tween = transform.DOLocalMove(anim.endValueV3, anim.duration, anim.optionalBool0); break;
            case DOTweenAnimationType.Rotate:       tween = transform.DORotate(anim.endValueV3, anim.duration, anim.optionalRotationMode); break;
            case DOTweenAnimationType.LocalRotate:  tween = transform.DOLocalRotate(anim.endValueV3, anim.duration, anim.optionalRotationMode); break;
            case DOTweenAnimationType.Scale:        tween = transform.DOScale(anim.endValueV3, anim.duration); break;
            case DOTweenAnimationType.Color:        break;
            case DOTweenAnimationType.Fade:         break;
            case DOTweenAnimationType.Text:         break;
        }

        if(tween != null)
        {
            SetTweenParams(tween, anim, relative);
        }
    }

    /// <summary>
    /// With relative on, a Move end value of (10,0,0) moves 10 units from the current position.
    /// With it off, the tween moves to (10,0,0).
    /// </summary>
    private void SetTweenParams(Tween tween, DOTweenAnimation anim, bool forceRelative = false)
    {
        customTweens.Add(tween);
        tween
            .SetDelay(anim.delay)
            .SetLoops(anim.loops, anim.loopType)
            .SetAutoKill(true)
            .OnKill(()=> 
            {
                customTweens.Remove(tween);
                tween = null;
            });

        // INTERNAL_Custom means the animation uses its own easing curve instead of a named ease.
        if(anim.easeType == Ease.INTERNAL_Custom)
            tween.SetEase(anim.easeCurve);
        else
            tween.SetEase(anim.easeType);

        if(!string.IsNullOrEmpty(anim.id))
            tween.SetId(anim.id);

        tween.SetRelative(forceRelative || anim.isRelative);

        // A callback is attached only when its flag is set and its event exists.
        if(anim.hasOnStart && anim.onStart != null) tween.OnStart(anim.onStart.Invoke);
        if(anim.hasOnPlay && anim.onPlay != null) tween.OnPlay(anim.onPlay.Invoke);
        if(anim.hasOnUpdate && anim.onUpdate != null) tween.OnUpdate(anim.onUpdate.Invoke);
        if(anim.hasOnStepComplete && anim.onStepComplete != null) tween.OnStepComplete(anim.onStepComplete.Invoke);
        if(anim.hasOnComplete && anim.onComplete != null) tween.OnComplete(anim.onComplete.Invoke);
    }

    public void DOUnpause(string id)
    {
        // Plays the first tween with this id from the first DOTweenAnimation here carrying it. It
        // assumes both exist.
        this.GetComponents<DOTweenAnimation>().FirstOrDefault(a=>a.id == id).GetTweens().FirstOrDefault(t=>(string)t.id == id).Play();
    }

    public void Print(string message)
    {
        print(message);
    }
}
