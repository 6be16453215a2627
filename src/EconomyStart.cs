/*
 * Keeps one economy bootstrapper alive across scene loads. The first instance seeds a starting
 * item, calls Economy.NextGiftTime and increments a stored launch count, while later copies
 * destroy themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EconomyStart : MonoBehaviour
{
    public static EconomyStart instance = null;
    public static bool unlock = false;

    void Awake()
    {
        // Returning right after Destroy stops a duplicate from granting items or counting a second
        // launch.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);

        Initialize();
        Economy.NextGiftTime();

		AddLaunch();
    }

    void Initialize()
    {
        if (Economy.GetItemBalance("vader") == 0)
        {
            Economy.GiveItem("vader", 1);
            Economy.EquipItem("vader");
        }
    }
    

	public void SetupNotification(float seconds)
	{
		StartCoroutine(Notif(seconds));
	}

	IEnumerator Notif(float seconds)
	{
		yield return new WaitForSeconds(3f); 
		NotificationManager.ScheduleNotification(seconds);
	}
	
	public int LaunchesCount()
	{
		// GetInt yields 0 for a missing key, so the first launch stores 1.
		return PlayerPrefs.GetInt("launches");
	}


	void AddLaunch()
	{
		PlayerPrefs.SetInt("launches", LaunchesCount()+1);
	}



}
