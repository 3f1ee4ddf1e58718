/*
 * Makes a particle system follow the touch with the highest index. The first frame with a touch
 * moves the emitter there and the next frame starts it. It keeps following while any touch remains
 * and stops once none do.
 */
using UnityEngine;

public class ParticlesOnTouch : MonoBehaviour
{
    public ParticleSystem particleSystem;

    private bool toPlay;
    private bool isPlayed;
    private Vector3 touchPos;

    private void Update()
    {
        var touchCount = Input.touchCount;
        if (!isPlayed)
        {
            if (touchCount > 0)
            {
                toPlay = true;
                isPlayed = true;
                SetPosition(touchCount);
            }
        }
        else
        {
            // Play happens one frame after the first positioning, so emission starts at the new
            // touch point.
            if (toPlay)
            {
                toPlay = false;
                particleSystem.Play();
            }

            if (touchCount <= 0)
            {
                isPlayed = false;
                particleSystem.Stop();
                return;
            }

            SetPosition(touchCount);
        }
    }

    private void SetPosition(int touchCount)
    {
        // touchCount - 1 picks the highest-indexed touch. The point is converted through the GUI
        // camera and keeps the emitter's own z, so only x and y change.
        touchPos = Input.GetTouch(touchCount - 1).position;
        touchPos = GUIManager.Inst.camera.ScreenToWorldPoint(touchPos);
        touchPos.z = particleSystem.transform.position.z;
        particleSystem.transform.position = touchPos;
    }
}
