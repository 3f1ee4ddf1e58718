/*
 * When changeResolution is set, Awake overwrites the attached camera's projection scale so the
 * reference area exactly fills the view, whatever the screen aspect. SetResolution separately
 * requests that size fullscreen at the current refresh rate.
 */
using UnityEngine;

public class ResolutionSetter : MonoBehaviour
{
    public bool changeResolution;

    private void Awake()
    {
        if (changeResolution)
        {
            StretchCamera();
        }

    }

    public void SetResolution()
    {
        Screen.SetResolution(Const.RESOLUTION_WIDTH, Const.RESOLUTION_HEIGHT, true, Screen.currentResolution.refreshRate);
    }

    [ContextMenu("Stretch")]
    public void StretchCamera()
    {
        // With orthographic size 300, targetHeight is 2, giving scales of 2/600 vertical and
        // 2/1000 horizontal. Thus x from -500 to 500 and y from -300 to 300 map onto the full
        // view.
        float targetHeight = Const.RESOLUTION_HEIGHT / GetComponent<Camera>().orthographicSize;
        float stretchVertical = targetHeight / Const.RESOLUTION_HEIGHT;
        float stretchHorizontal = targetHeight / Const.RESOLUTION_WIDTH;

        Matrix4x4 matrix = GetComponent<Camera>().projectionMatrix;
        matrix.m00 = stretchHorizontal;
        matrix.m11 = stretchVertical;

        GetComponent<Camera>().projectionMatrix = matrix;
    }
}
