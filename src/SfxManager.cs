/*
 * Plays each game sound once on one shared AudioSource, with one method per clip field;
 * PlayOneShot lets sounds overlap instead of cutting each other off. Instance is set in Awake.
 */
using UnityEngine;

public class SfxManager : MonoBehaviour
{
	public static SfxManager Instance;

	public AudioSource source;
	public AudioClip guiTouchClip, startClip, blaBlaClip, attackClip, heroHitClip, dieClip;

	void Awake()
	{
		Instance = this;
	}

	public void PlayGUITouch() { source.PlayOneShot(guiTouchClip); }
	public void PlayStartClip() { source.PlayOneShot(startClip); }
	public void PlayBlaBlaClip() { source.PlayOneShot(blaBlaClip); }
	public void PlayAttackClip() { source.PlayOneShot(attackClip); }
	public void PlayHeroHitClip() { source.PlayOneShot(heroHitClip); }
	public void PlayDieClip() { source.PlayOneShot(dieClip); }
}
