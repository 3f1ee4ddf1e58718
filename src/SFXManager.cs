/*
 * Central sound player: on Awake it adds one AudioSource per configured clip to its own GameObject
 * and keeps them in fields, so each effect method just restarts its own source. Two looping
 * background channels are driven by DOTween volume fades: a fixed music clip scaled by
 * bgMusicMaxVolume, and a stage track whose clip is swapped on demand. Both scale with
 * bgVolumeMultiplier, which only SetBgVolume assigns, so that call is needed before background
 * playback becomes audible. Other code reaches it through the Inst singleton accessor.
 */
using UnityEngine;
using DG.Tweening;

public class SFXManager : GameObjectSingleton<SFXManager> {
    const string instanceObjectName = "_SFXManager";

    [Header("Volume")]
    [Range(0f, 1f)] public float bgMusicMaxVolume;

    /// <summary>
    /// Shared scale for both background channels; as a float field it starts at 0, so until
    /// SetBgVolume runs every fade that uses it targets silence.
    /// </summary>
    float bgVolumeMultiplier;

    [Header("GUI")]
    public AudioClip bgMusic;
    public AudioClip guiClick;
    public AudioClip buttonClick2;
    public AudioClip buttonClick3;

    [Header("Game")]
    public AudioClip levelSuccess;
    public AudioClip levelChange;
    public AudioClip levelChange1;

    public AudioClip inventoryPickup;

    [Header("Game Other")]
    public AudioClip gameSimpleHit;
    public AudioClip hintShow;

    public AudioClip puzzleFadeIn;
    public AudioClip puzzleFadeOut;
    public AudioClip puzzleSolution;

    // SFX
    AudioSource bgMusicAudio;
    /// <summary>
    /// Looping stage track; it gets no clip in Awake, and a null clip is the state PlayStageBg
    /// checks to start a track fresh.
    /// </summary>
    AudioSource bgStageAudio;

    AudioSource guiClickAudio;
    AudioSource buttonClick2Audio;
    AudioSource buttonClick3Audio;
    AudioSource levelSuccessAudio;
    AudioSource levelChangeAudio;
    AudioSource levelChange1Audio;
    AudioSource gameSimpleHitAudio;
    AudioSource inventoryPickupAudio;
    AudioSource hintShowAudio;
    AudioSource puzzleFadeInAudio;
    AudioSource puzzleFadeOutAudio;
    AudioSource puzzleSolutionAudio;
    AudioSource inventoryCustomAudio;
    AudioSource customAudio;

    public void Awake() {
        // Audio
        // -------------------------------------
        bgMusicAudio = gameObject.AddComponent<AudioSource>();
        bgMusicAudio.clip = bgMusic;
        bgMusicAudio.loop = true;
        // Starts silent so PlayBgMusic can fade it in.
        bgMusicAudio.volume = 0;

        bgStageAudio = gameObject.AddComponent<AudioSource>();
        bgStageAudio.loop = true;
        bgStageAudio.volume = 0;
        bgStageAudio.playOnAwake = false;

        guiClickAudio = gameObject.AddComponent<AudioSource>();
        guiClickAudio.clip = guiClick;
        guiClickAudio.playOnAwake = false;

        buttonClick2Audio = gameObject.AddComponent<AudioSource>();
        buttonClick2Audio.clip = buttonClick2;
        buttonClick2Audio.playOnAwake = false;

        buttonClick3Audio = gameObject.AddComponent<AudioSource>();
        buttonClick3Audio.clip = buttonClick3;
        buttonClick3Audio.playOnAwake = false;

        levelSuccessAudio = gameObject.AddComponent<AudioSource>();
        levelSuccessAudio.clip = levelSuccess;
        levelSuccessAudio.playOnAwake = false;

        levelChangeAudio = gameObject.AddComponent<AudioSource>();
        levelChangeAudio.clip = levelChange;
        levelChangeAudio.playOnAwake = false;

        levelChange1Audio = gameObject.AddComponent<AudioSource>();
        levelChange1Audio.clip = levelChange1;
        levelChange1Audio.playOnAwake = false;

        gameSimpleHitAudio = gameObject.AddComponent<AudioSource>();
        gameSimpleHitAudio.clip = gameSimpleHit;
        gameSimpleHitAudio.playOnAwake = false;

        inventoryPickupAudio = gameObject.AddComponent<AudioSource>();
        inventoryPickupAudio.clip = inventoryPickup;
        inventoryPickupAudio.playOnAwake = false;

        hintShowAudio = gameObject.AddComponent<AudioSource>();
        hintShowAudio.clip = hintShow;
        hintShowAudio.playOnAwake = false;

        puzzleFadeInAudio = gameObject.AddComponent<AudioSource>();
        puzzleFadeInAudio.clip = puzzleFadeIn;
        puzzleFadeInAudio.playOnAwake = false;

        puzzleFadeOutAudio = gameObject.AddComponent<AudioSource>();
        puzzleFadeOutAudio.clip = puzzleFadeOut;
        puzzleFadeOutAudio.playOnAwake = false;

        puzzleSolutionAudio = gameObject.AddComponent<AudioSource>();
        puzzleSolutionAudio.clip = puzzleSolution;
        puzzleSolutionAudio.playOnAwake = false;

        // The last two sources have no fixed clip; the custom play methods assign one on each
        // call.
        inventoryCustomAudio = gameObject.AddComponent<AudioSource>();
        inventoryCustomAudio.playOnAwake = false;

        customAudio = gameObject.AddComponent<AudioSource>();
        customAudio.playOnAwake = false;
    }
    
    public void PlayBgMusic () {
        // A fade-out still running would pause the music when it completes.
        bgMusicAudio.DOKill();
        bgMusicAudio.Play();
        // Fades to bgMusicMaxVolume scaled by the multiplier over half a second, e.g. 0.8 * 0.5
        // gives a target of 0.4.
        bgMusicAudio.DOFade(bgMusicMaxVolume * bgVolumeMultiplier, 0.5f);
    }
    public void PauseBgMusic () {
        // Pause runs as the fade's completion callback, so the music keeps playing, getting
        // quieter, for the whole half-second fade.
        bgMusicAudio.DOFade(0, 0.5f).OnComplete(bgMusicAudio.Pause);
    }

    public void PlayStageBg (AudioClip clip) {
        float duration = 1;
        
        // First case: nothing is loaded, so the new clip plays from volume 0 and fades up to
        // bgVolumeMultiplier over one second.
        if (bgStageAudio.clip == null) {
            bgStageAudio.clip = clip;
            bgStageAudio.Play();
            bgStageAudio.volume = 0;

            bgStageAudio.DOFade(bgVolumeMultiplier, duration).SetEase(Ease.OutSine);
            return;
        }

        if (bgStageAudio.clip == clip) {
            if (bgStageAudio.isPlaying) {
                // Same clip already playing: the volume dips toward 0.4 over half a second and the
                // second Yoyo loop brings it back, one second in all; at multiplier 1 that is 1 to
                // 0.4 to 1.
                bgStageAudio.DOFade(0.4f, duration / 2).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutSine);
                return;
            }
            
            // Same clip but stopped or paused, so it is restarted with the same fade-in as a fresh
            // clip.
            bgStageAudio.Play();
            bgStageAudio.volume = 0;

            bgStageAudio.DOFade(bgVolumeMultiplier, duration).SetEase(Ease.OutSine);
            return;
        }

        // Different clip: fade out in a quarter of the duration, then stop, free the old clip's
        // loaded audio data and clear the clip, so the recursive call takes the first branch and
        // fades the new clip in.
        bgStageAudio.DOFade(0, duration / 4).OnComplete(() => {
            bgStageAudio.Stop();
            bgStageAudio.clip.UnloadAudioData();
            bgStageAudio.clip = null;
            PlayStageBg(clip);
        });
    }
    public void PauseStageBg () {
        bgStageAudio.DOFade(0, 0.3f).SetEase(Ease.InQuad).OnComplete(bgStageAudio.Pause);
    }

    // Play and Pause Audio with fade transition
    public void PlayAudio (AudioSource audio, float fadeDuration) {
        // Unlike the background channels, the target is full volume 1, not scaled by the
        // multiplier, and the source belongs to the caller.
        audio.Play();
        audio.DOFade(1, fadeDuration).SetEase(Ease.OutSine);
    }
    public void PauseAudio (AudioSource audio, float fadeDuration) {
        // Pause fires only after the fade finishes, so the source stays playing during it.
        audio.DOFade(0, fadeDuration).SetEase(Ease.InQuad).OnComplete(audio.Pause);
    }

    /// <summary>
    /// Applies immediately without a fade; e.g. volume 0.5 with bgMusicMaxVolume 0.6 sets the stage
    /// track to 0.5 and the music to 0.3.
    /// </summary>
    public void SetBgVolume (float volume) {
        bgVolumeMultiplier = volume;

        bgStageAudio.volume = bgVolumeMultiplier;
        bgMusicAudio.volume = bgMusicMaxVolume * bgVolumeMultiplier;
    }

    public void PlayInventoryCustomSound (AudioClip audioClip) {
        // One shared source per custom channel, so a new call replaces the clip and any sound
        // still playing on it is cut off.
        inventoryCustomAudio.clip = audioClip;
        inventoryCustomAudio.Play();
    }

    public void PlayCustomSound (AudioClip audioClip) {
        customAudio.clip = audioClip;
        customAudio.Play();
    }

    /// <summary>
    /// Each fixed effect owns its own source, so repeated calls restart that clip rather than
    /// layering copies, while different effects can overlap.
    /// </summary>
    public void PlayGUIClick() {
        guiClickAudio.Play();
    }
    public void PlayButton2Click() {
        buttonClick2Audio.Play();
    }
    public void PlayButton3Click() {
        buttonClick3Audio.Play();
    }
    public void PlayLevelSuccess() {
        levelSuccessAudio.Play();
    }
    public void PlayLevelChange() {
        levelChangeAudio.Play();
    }
    public void PlayLevelChange1() {
        levelChange1Audio.Play();
    }

    public void PlayGameSimpleHit() {
        gameSimpleHitAudio.Play();
    }
    public void PlayInventoryPickup() {
        inventoryPickupAudio.Play();
    }
    public void PlayHintShow() {
        hintShowAudio.Play();
    }
    public void PlayPuzzleFadeIn() {
        puzzleFadeInAudio.Play();
    }
    public void PlayPuzzleFadeOut() {
        puzzleFadeOutAudio.Play();
    }
    public void PlayPuzzleSolution() {
        puzzleSolutionAudio.Play();
    }
    public void PlayPuzzleSolutionDelayed(float delay) {
        // The delay is in seconds, as AudioSource.PlayDelayed takes it.
        puzzleSolutionAudio.PlayDelayed(delay);
    }

    /// <summary>
    /// Both hide the base accessors so that every lookup passes this manager's own object name to
    /// the base singleton lookup.
    /// </summary>
    public static new SFXManager Inst => getInstance();
    public new static SFXManager getInstance() {
        return GameObjectSingleton<SFXManager>.getInstance(instanceObjectName);
    }
}
