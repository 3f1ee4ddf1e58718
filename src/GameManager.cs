/*
 * On Awake, mutes audio or music according to stored preferences and caches the ImageMaterialHack
 * component found by name.
 */
using UnityEngine;

public class GameManager : GameObjectSingleton<GameManager>
{
	public ImageMaterialHack imageMaterialHack;

	public bool startLevelFromMenu = false;

	void Awake ()
	{

		if (!PrefsManager.Inst.IsAudioEnabled ())
		{
			AudioManager.Inst.SetAudioVolume (false);
		}

		if (!PrefsManager.Inst.IsMusicEnabled ())
		{
			AudioManager.Inst.SetMusicVolume (false);
		}

		this.imageMaterialHack = GameObject.Find ("ImageMaterialHack").GetComponent<ImageMaterialHack>();
	}

	/// <summary>
	/// Treats the game as new while level 2 is still in the Locked state.
	/// </summary>
	public bool IsNewGame()
	{
		return LevelManager.Inst.GetLevel (2).state == State.Locked;
	}
}
