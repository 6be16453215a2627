/*
 * Holds one rewarded-ad listener, registered in Awake, that runs the callback ShowContinueRewarded
 * stored just before showing, once an ad reports completion.
 */
using UnityEngine;
using System;
using Heyzap;

public class AdsManager : MonoBehaviour
{
	public static AdsManager instance;

	Action onRewarded;

	void Awake()
	{
		instance = this;
		HZIncentivizedAd.SetDisplayListener((state, tag) =>
		{
			if (state == "incentivized_result_complete")
				onRewarded();
		});
	}

	public bool ContinueRewardedReady()
	{
		return HZIncentivizedAd.IsAvailable();
	}

	public void ShowContinueRewarded(Action rewarded)
	{
		onRewarded = rewarded;
		HZIncentivizedAd.Show();
	}
}
