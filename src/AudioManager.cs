/*
 * Singleton holding the music source that PlayMusic starts and StopMusic stops.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;
	public AudioSource music;

	void Awake()
	{
		instance = this;
	}

	public void PlayMusic() { music.Play(); }
	public void StopMusic() { music.Stop(); }
}
