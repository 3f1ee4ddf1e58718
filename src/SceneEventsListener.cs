/*
 * Relays scene shown and hidden callbacks to the SceneManager singleton, passing only the scene's
 * runtime type.
 */
using UnityEngine;
using Managers;

public class SceneEventsListener : MonoBehaviour
{
    public void OnSceneHided(Norvaren.Scene scene)
    {
        SceneManager.Inst.OnSceneHided(scene.GetType());
    }

    public void OnSceneShowed(Norvaren.Scene scene)
    {
        SceneManager.Inst.OnSceneShowed(scene.GetType());
    }
}
