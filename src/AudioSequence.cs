/*
 * Plays a set of clips back to back in an order given as a string of digits. Awake optionally
 * creates one AudioSource per clip and records each clip's length. It then parses the order and
 * builds a paused DOTween sequence with one callback at each cumulative start time. Play stops
 * everything and restarts from the first entry.
 */
using UnityEngine;
using DG.Tweening;

public class AudioSequence : MonoBehaviour {

	public AudioClip[] sounds;
	public AudioSource[] audio;
	public string sequenceString;

	public int[] sequence;
	private float[] times;

	private Sequence sequenceTween;
	private int index;

	void Awake() {
		if(sounds != null && sounds.Length > 0) {
			audio = new AudioSource[sounds.Length];
			for(int i=0; i<audio.Length; i++) {
				audio[i] = gameObject.AddComponent<AudioSource>();
				audio[i].clip = sounds[i];
				audio[i].playOnAwake = false;
			}
		}

		// This runs even when sounds is empty, so audio must then already hold sources with clips.
		times = new float[audio.Length];
		for(int i=0; i<times.Length; i++) {
			times[i] = audio[i].clip.length;
		}

		sequence = new int[sequenceString.Length];
		for(int i=0; i<sequenceString.Length; i++) {
			// Each character is one index, so only sources 0–9 can be addressed, and a non-digit
			// character throws.
			sequence[i] = int.Parse(sequenceString[i].ToString());
		}

		CreateSequence();
	}

	public void RestartSequence() {
		index = 0;
		sequenceTween.Restart(true);
	}

	public void CreateSequence() {
		sequenceTween = DOTween.Sequence();
		float timer = 0;
		foreach(var sound in sequence) {
			// The callback plays sequence[index] and not the captured loop value, relying on
			// callbacks firing in order. RestartSequence resets index to 0 before each run.
			sequenceTween.InsertCallback(timer, ()=>{
				int soundIndex = sequence[index];
				audio[soundIndex].Play();
				index++;
			});

			// For "010" with clip lengths 2 s and 3 s, the callbacks land at 0, 2 and 5 seconds.
			timer += times[sound];
		}

		// Without autoKill off, the sequence would be destroyed after one run, and Restart would
		// no longer work.
		sequenceTween.SetAutoKill(false);
		sequenceTween.Pause();
	}

	public void Play() {
		Stop();
		RestartSequence();
	}

	public void Stop() {
		sequenceTween.Pause();
		foreach(var source in audio) {
			source.Stop();
		}
	}

	void Update() {

	}
}
