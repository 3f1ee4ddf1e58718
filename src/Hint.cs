/*
 * Plays a looping tutorial hint animation with DOTween. Play registers the hint with
 * hintController and builds mainSequence: an optional delay, then a callback that enables the
 * object, plays a sound and starts the animation loop, then a 0.3s fade-in. The animation loop is
 * built per Type as a paused, endlessly looping sequence. Hide kills both sequences and fades the
 * image out, and an isDisabled flag blocks further plays.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using DG.Tweening;

public class Hint : Element
{
    public enum Type
    {
        Point = 0,
        Erase = 1,
        Shacke = 2,
        Swipe = 3,
       DeviceRotate = 4,
		Tip= 5
    }

    [FormerlySerializedAs("image")]
    public Image hintImage;
    public bool playOnStart = false;
    public bool disableOthersOnStart;
    public Type type;
    public float delay;

    [Space(5)]
    public Vector2 targetPos;
    [HideInInspector]
    public string imageObjectName = "HintImage";

    /// <summary>
    /// Start positions are captured once, so the pose offsets set in CreateAnimationSequence do not
    /// pile up on replays.
    /// </summary>
    bool isInitialized;
    Vector2 initHintPos;
    Vector2 initImagePos;
    Sequence mainSequence, animationSequence;

    [Header("DEBUG")]
    public bool isPlaying;
	public bool isDisabled;
	[HideInInspector]
	public HintController hintController;

    void Start()
    {
        if (playOnStart)
        {
            if (disableOthersOnStart)
            {
                PlaySingle();
            }
            else
            {
                Play();
            }
        }
    }

    void InitValues()
    {
        if (!isInitialized)
        {
            initImagePos = hintImage.transform.localPosition;
            initHintPos = transform.localPosition;

            isInitialized = true;
        }
    }

    public void PlaySingle()
    {
        if (isDisabled)
        {
            return;
        }

        // hintController must be assigned before PlaySingle or Play, since both use it without a
        // null check.
        hintController.HidePlayingHints();
        Play();
    }

    public void Play()
    {
        if (isDisabled)
        {
            return;
        }
        hintController.AddPlayingHint(this);
        isPlaying = true;

        if (delay > 0f)
        {
            // Keeps the hint hidden during the delay until the sequence callback enables it.
            if (gameObject.activeSelf)
            {
                DisableObject();
            }
        }

        PlayAnimation();
    }

    void PlayAnimation()
    {
        if (isDisabled)
        {
            if (isPlaying)
            {
                Hide();
            }
            return;
        }
        isPlaying = true;

        // Kills earlier sequences so a replay does not stack tweens on the same image.
        KillAnimations();

        hintImage.SetAlpha(0);

        mainSequence = DOTween.Sequence();

        if (delay > 0f)
        {
            mainSequence.AppendInterval(delay);
        }

        mainSequence.AppendCallback(() =>
        {
            EnableObject();
            
         	SFXManager.Inst.PlayHintShow();
            PlaySequence();
        });
        mainSequence.Append(hintImage.DOFade(1f, 0.3f));

        // Built now but paused, so start poses such as the Point offset apply at once, while
        // movement begins only in the callback after the delay.
        animationSequence = CreateAnimationSequence();
    }

    Sequence CreateAnimationSequence()
    {
        InitValues();

        var animationSequence = DOTween.Sequence();
        // Yoyo runs each tween back and forth; Swipe and Tip switch to Restart below.
        animationSequence.SetLoops(-1, LoopType.Yoyo);
        animationSequence.Pause();

        switch (type)
        {
            case Type.Point:
                // 10, -50

				Vector2 offset = new Vector2(10, -50);
				// The image starts 10 right and 50 down, then moves back to its start position
				// over 0.7s.
				hintImage.transform.localPosition = initImagePos + offset;
				animationSequence.Join(hintImage.transform.DOLocalMove (initImagePos, 0.7f).SetEase (Ease.InQuad));

				break;
			case Type.Erase:
				// Rotates from 20° to -20° while moving 100 right in total, and hops 10 up and
				// back, all over 0.8s.
				hintImage.transform.localPosition = initImagePos + new Vector2(-50, 0);
				hintImage.transform.localRotation = Quaternion.Euler(0, 0, 20);

				animationSequence.Join (hintImage.transform.DOLocalRotate (new Vector3 (0, 0, -20), 0.8f).SetEase (Ease.InOutSine));
				animationSequence.Join(hintImage.transform.DOLocalMoveX (100, 0.8f).SetRelative ().SetEase (Ease.InOutSine));
				animationSequence.Join(hintImage.transform.DOLocalMoveY (10, 0.4f).SetLoops (2, LoopType.Yoyo).SetRelative().SetEase (Ease.InOutSine));
				break;
			case Type.Shacke:
				// Rocks between 10° and -10° every 0.2s.
				hintImage.transform.localRotation = Quaternion.Euler(0, 0, 10);
				animationSequence.Join (hintImage.transform.DOLocalRotate (new Vector3 (0, 0, -10), 0.2f).SetEase (Ease.InOutSine));
				break;
			case Type.Swipe:
				// Moves the whole hint, not just the image, to targetPos. One loop lasts 0.3 + 1 +
				// 0.3 + 0.5 = 2.1s.
				transform.localPosition = initHintPos;
				animationSequence.Join(transform.DOLocalMove(initHintPos, 0));
				animationSequence.Join(hintImage.DOFade(1, 0.3f));
				animationSequence.Append(transform.DOLocalMove(targetPos, 1));
				animationSequence.Append(hintImage.DOFade(0, 0.3f));
				animationSequence.AppendInterval(0.5f);
				animationSequence.SetLoops(-1, LoopType.Restart);
				break;
			case Type.DeviceRotate:
				hintImage.transform.localRotation = Quaternion.Euler(new Vector3(0,0,20));
				animationSequence.Join(hintImage.transform.DOLocalRotate (new Vector3 (0,0,-20), 1, RotateMode.Fast).SetEase (Ease.InOutSine));
				break;

			case Type.Tip:
				// Grows from zero to scale 2 over 2s, fading in during the first second and out
				// during the second. A 1.5s pause gives a 3.5s loop.
				hintImage.transform.localScale = Vector3.zero;
				hintImage.SetAlpha (0);
				animationSequence.Insert(0,hintImage.transform.DOScale (new Vector3 (2, 2, 2), 2).SetEase (Ease.Linear));
				animationSequence.Join(hintImage.DOFade (1f,  1).SetEase (Ease.InSine));
				animationSequence.Insert(1,hintImage.DOFade (0f,  1).SetEase (Ease.InSine));
				animationSequence.AppendInterval(1.5f);
				animationSequence.SetLoops(-1, LoopType.Restart);
				break;
		}

        return animationSequence;
    }

    public void Hide()
    {
        isPlaying = false;
        KillAnimations();

        // OnKill runs when the fade ends under DOTween's default auto-kill, or when a later
        // KillAnimations cuts it short, so DisableObject runs either way.
        mainSequence = DOTween.Sequence()
            .Join(hintImage.DOFade(0, 0.5f))
            .OnKill(DisableObject);
    }

    public void setSprite(Sprite sprite)
    {
        hintImage.sprite = sprite;
    }

    void PlaySequence()
    {
        animationSequence.Play();
    }

    void KillAnimations()
    {
        if (mainSequence != null && mainSequence.IsActive())
        {
            // Passing false stops the tweens where they are instead of jumping them to their end
            // values.
            mainSequence.Kill(false);
        }

        if (animationSequence != null && animationSequence.IsActive())
        {
            animationSequence.Kill(false);
        }
    }
}
