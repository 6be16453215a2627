/*
 * Marks the no-ads product as owned by setting the noads pref to 1 when a purchase or restore
 * succeeds; a failure is only logged.
 */
using UnityEngine;

public class IAPs : MonoBehaviour
{
	public const string NO_ADS = "noads";
	public static IAPs instance;

	void Awake()
	{
		instance = this;
	}

	public void NoAds()
	{
		Keep(Store.Purchase(NO_ADS), "purchase failed: " + NO_ADS);
	}

	public void RestorePurchases()
	{
		Keep(Store.Restore(NO_ADS), "nothing to restore");
	}

	void Keep(bool paid, string failure)
	{
		if (paid)
			PlayerPrefs.SetInt(NO_ADS, 1);
		else
			Debug.Log(failure);
	}
}
