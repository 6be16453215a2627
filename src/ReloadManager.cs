/*
 * Singleton that requests scene 0 to load again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadManager : MonoBehaviour
{
	public static ReloadManager instance;

	void Awake()
	{
		instance = this;
	}

	public void Reload()
	{
		SceneManager.LoadScene(0);
	}
}
