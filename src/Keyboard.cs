/*
 * Drives an on-screen code keypad. Show grows the panel out from a scene icon's position and
 * scale. Pressed digits fill a dial of placeholder characters, and entering the last digit
 * compares the dial with password. A wrong code blinks the dial, then clears it and unlocks input.
 * A right code turns the dial solutionColor, disables the source button and hides the panel, and
 * onSuccess fires only when that hide animation ends. The locked flag blocks Press, Backspace and
 * the hide button during each animation.
 */
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Keyboard : MonoBehaviour
{
    [SerializeField, Space(5f)]
    private Text dial;
    public Transform keyboardGroup;
    public CanvasGroup canvasGroup;

    [Space(5f)]
    public Color solutionColor;

    [Space(5f)]
    public AudioSource clickAudio;
    public AudioSource errorAudio;
    public AudioSource successAudio;
    public AudioSource showAudio;
    public AudioSource fadeInAudio;
    public AudioSource fadeOutAudio;
    public string password;

    [Space(5f)]
    public UnityEvent onSuccess = new UnityEvent();

    /// <summary>
    /// Marks an unfilled slot. FillEmptySymbolsToDial pads with it and Backspace writes it back, so
    /// the dial always keeps one character per password position.
    /// </summary>
    private string emptyChar = "-";

    private bool initializeted;
    private bool locked;
    private bool success;
    private int index;
    private KeyboardButton keyboardButton;
    private Vector2 startPos;
    private Vector2 sceneIconPos;
    private Vector3 sceneIconScale;
    private Color dialDefaultColor;
    private Tween preesTween;
    private Tween errorTween;
    private Tween successTween;

    public bool isShowed
    {
        get { return gameObject.activeSelf; }
    }

    /// <summary>
    /// Every write restarts preesTween, so each change to the dial hides the text and shows it
    /// again 0.05 s later.
    /// </summary>
    private string DialValue
    {
        get { return dial.text; }
        set
        {
            dial.text = value;
            preesTween.Restart();
        }
    }

    public void Awake()
    {
        dialDefaultColor = dial.color;
        startPos = keyboardGroup.GetComponent<RectTransform>().anchoredPosition;
        // The three sequences are built once, kept alive by SetAutoKill(false) and paused at once.
        // This lets DialValue, OnError and OnSuccess Restart the same tween on every use.
        preesTween = DOTween.Sequence()
            .Join(dial.DOFade(0f, 0f))
            .Append(dial.DOFade(1f, 0f).SetDelay(0.05f))
            .SetAutoKill(false);
        // Three fade-out and fade-in pairs of 0.05 s each, 0.3 s in all. Only on completion is the
        // dial cleared and the lock taken by OnError released.
        errorTween = DOTween.Sequence()
            .Join(dial.DOFade(0f, 0.05f))
            .Append(dial.DOFade(1f, 0.05f))
            .Append(dial.DOFade(0f, 0.05f))
            .Append(dial.DOFade(1f, 0.05f))
            .Append(dial.DOFade(0f, 0.05f))
            .Append(dial.DOFade(1f, 0.05f))
            .SetAutoKill(false)
            .OnComplete(delegate()
            {
                ClearDial();
                locked = false;
            });
        // Waits 0.05 s, switches the dial to solutionColor, holds for 0.5 s, then calls Hide,
        // whose scale tween in turn runs OnHidded.
        successTween = DOTween.Sequence()
            .PrependInterval(0.05f)
            .Append(dial.DOColor(solutionColor, 0f))
            .AppendInterval(0.5f)
            .SetAutoKill(false)
            .OnComplete(new TweenCallback(Hide));

        preesTween.Pause();
        errorTween.Pause();
        successTween.Pause();

        initializeted = true;
    }

    private void ClearDial()
    {
        index = 0;
        DialValue = "";
        FillEmptySymbolsToDial();
    }

    private void FillEmptySymbolsToDial()
    {
        // Pads from position index up to the password length. For example, ClearDial sets index 0
        // and an empty dial, so a 4-character password gives "----".
        int emptyCount = password.Length - index;
        StringBuilder stringBuilder = new StringBuilder(DialValue, password.Length);
        for (int i = 0; i < emptyCount; i++)
        {
            stringBuilder.Append(emptyChar);
        }
        DialValue = stringBuilder.ToString();
    }

    /// <summary>
    /// Replaces exactly one character. index must lie inside the current dial, or
    /// StringBuilder.Remove throws.
    /// </summary>
    private void SetDialValueAt(int index, string value)
    {
        DialValue = new StringBuilder(DialValue).Remove(index, 1).Insert(index, value).ToString();
    }

    /// <summary>
    /// onSuccess becomes null here. Set must supply a new event before the next correct entry,
    /// because OnHidded invokes it directly.
    /// </summary>
    public void Reset()
    {
        if (initializeted)
        {
            dial.color = dialDefaultColor;
        }
        password = "";
        locked = false;
        onSuccess = null;
        success = false;
    }

    public void Set(string targetPassword, UnityEvent onSuccessEvent)
    {
        password = targetPassword;
        onSuccess = onSuccessEvent;
        ClearDial();
    }

    /// <summary>
    /// Writes the digit at the current slot. When that slot is the last one, it checks the code
    /// instead of playing the click. Example: with password "123" and index 2, the digit fills the
    /// third slot, CheckSuccess runs and index becomes 3. CheckSuccess then locks, so Press ignores
    /// further digits.
    /// </summary>
    private void Add(int digit)
    {
        if (index + 1 <= password.Length)
        {
            SetDialValueAt(index, digit.ToString());
        }
        if (index + 1 == password.Length)
        {
            CheckSuccess();
        }
        else
        {
            clickAudio.Play();
        }
        index++;
    }

    public void Backspace()
    {
        if (locked)
        {
            return;
        }
        // At index 0 the first slot is simply blanked again.
        if (index > 0)
        {
            index--;
        }
        clickAudio.Play();
        SetDialValueAt(index, emptyChar);
    }

    public void Press(int value)
    {
        if (locked)
        {
            return;
        }
        Add(value);
    }

    private void CheckSuccess()
    {
        if (DialValue == password)
        {
            OnSuccess();
            return;
        }
        OnError();
    }

    public void OnClickButtonHide()
    {
        if (locked)
        {
            return;
        }
        Hide();
    }

    public void Show(KeyboardButton keyboardButton, Vector2 fromPos, Vector3 fromScale)
    {
        this.keyboardButton = keyboardButton;
        gameObject.SetActive(true);
        sceneIconPos = fromPos;
        sceneIconScale = fromScale;
        // Only a fully opaque group is reset to transparent, so a Show that starts mid-fade
        // continues from the current alpha.
        if (canvasGroup.alpha == 1f)
        {
            canvasGroup.alpha = 0f;
        }
        canvasGroup.DOFade(1f, 0.3f).SetEase(Ease.InSine);
        ((RectTransform)keyboardGroup).localScale = sceneIconScale;
        ((RectTransform)keyboardGroup).anchoredPosition = sceneIconPos;
        ((RectTransform)keyboardGroup).DOScale(Vector3.one, 0.5f).SetEase(Ease.InSine).OnComplete(new TweenCallback(OnShowed));
        ((RectTransform)keyboardGroup).DOAnchorPos(startPos, 0.5f).SetEase(Ease.InCubic);
        canvasGroup.blocksRaycasts = true;
        // Input stays locked until the scale tween calls OnShowed. The panel grows from the icon
        // back to startPos, which Awake captured.
        locked = true;
        success = false;
        showAudio.Play();
        fadeInAudio.Play();
    }

    /// <summary>
    /// Shrinks back to the icon recorded by the most recent Show. locked stays true until the next
    /// Show finishes.
    /// </summary>
    public void Hide()
    {
        canvasGroup.DOFade(0f, 0.3f).SetDelay(0.2f).SetEase(Ease.OutSine);
        ((RectTransform)keyboardGroup).DOScale(sceneIconScale, 0.5f).SetEase(Ease.OutSine).OnComplete(new TweenCallback(OnHidded));
        ((RectTransform)keyboardGroup).DOAnchorPos(sceneIconPos, 0.5f).SetEase(Ease.OutCubic);
        locked = true;
        fadeOutAudio.Play();
    }

    /// <summary>
    /// Skips the shrink animation and OnHidded, so onSuccess is not raised. Does nothing if the
    /// object is already inactive.
    /// </summary>
    public void HideForced()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        canvasGroup.blocksRaycasts = false;
        canvasGroup.DOFade(0f, 0.3f).SetEase(Ease.OutSine).OnComplete(delegate()
        {
            gameObject.SetActive(false);
        });
    }

    public void OnShowed()
    {
        locked = false;
    }

    public void OnHidded()
    {
        canvasGroup.blocksRaycasts = false;
        gameObject.SetActive(false);
        // success is set only by OnSuccess and cleared by Show or Reset. Closing with the hide
        // button therefore does not raise onSuccess.
        if (success)
        {
            onSuccess.Invoke();
        }
    }

    private void OnError()
    {
        Log.log("[Keyboard] OnError: {0}", DialValue);
        errorAudio.Play();
        errorTween.Restart();
        locked = true;
    }

    private void OnSuccess()
    {
        Log.log("[Keyboard] OnSuccess: {0}", DialValue);
        successAudio.Play();
        successTween.Restart();
        locked = true;
        success = true;
        keyboardButton.DisableTouch();
    }
}
