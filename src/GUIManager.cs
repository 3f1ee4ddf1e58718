/*
 * On Awake, caches the GUIController on the CanvasGUI object and its camera.
 */
using UnityEngine;
using DG.Tweening;


public class GUIManager : GameObjectSingleton<GUIManager>
{
	public GUIController controller;
    public Camera camera;

	void Awake ()
	{
		this.controller = GameObject.Find ("CanvasGUI").GetComponent<GUIController>();
        this.camera = this.controller.camera;
	}

    
}
