/*
 * Plays one clip at a time through the AudioSource on the same object, replacing whatever that
 * source was playing. Playback is skipped only when stats is set and its sfxSet is not 1.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
	public StatsManager stats;
	public AudioClip menuMusic;
	public AudioClip coin;
	public AudioClip bad;
	public AudioClip special;
	public AudioClip white;
	public AudioClip boughtCoins;

	public AudioClip getMenuMusic ()
	{
		return menuMusic;
	}

	public void coinGained ()
	{
		play (coin);
	}

	public void playBadSound ()
	{
		play (bad);
	}

	public void playSpecialColor ()
	{
		play (special);
	}

	public void playWhite ()
	{
		play (white);
	}

	public void playBoughtCoins ()
	{
		play (boughtCoins);
	}

	private void play (AudioClip clip)
	{
		// With no stats linked, sounds always play.
		if (stats && stats.sfxSet != 1) {
			return;
		}
		AudioSource source = GetComponent<AudioSource> ();
		source.clip = clip;
		source.Play ();
	}
}
