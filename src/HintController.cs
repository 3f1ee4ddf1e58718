/*
 * Tracks hints. Play adds each hint to playingHints, HidePlayingHints hides those still playing
 * and empties the list, and DisableAllHints hides and disables every serialized hint.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintController : MonoBehaviour
{
    [SerializeField]
    List<Hint> hints = new List<Hint>(1);

    /// <summary>
    /// AddPlayingHint does not check for duplicates, so a hint played twice appears twice.
    /// </summary>
    List<Hint> playingHints = new List<Hint>(2);

    public void HideCurrentHint()
    {
        HidePlayingHints();
    }
    public void HidePlayingHints()
    {
        if (playingHints != null && playingHints.Count > 0)
        {
            foreach(var hint in playingHints)
            {
                if (hint.isPlaying)
                {
                    hint.Hide();
                }
            }

            playingHints.Clear();
        }
    }

	public void AddPlayingHint(Hint hint)
	{
		playingHints.Add (hint);
	}

    public void DisableAllHints()
    {
        foreach(var hint in hints)
        {
            if (hint.isPlaying)
            {
                hint.Hide();
            }

            // A hint flagged here returns early from Play and PlaySingle.
            hint.isDisabled = true;
        }
    }
}
