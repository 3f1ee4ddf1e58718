/*
 * Caches the Animation component on Awake so Play can start its default clip.
 */
using UnityEngine;

public class AnimationTriggers : MonoBehaviour {

    private Animation animation;

    void Awake() {
        this.animation = GetComponent<Animation>();
    }

    public void Play() {
        animation.Play();
    }
}
