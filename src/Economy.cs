/*
 * Stores the player's coins and hero items, the equipped hero, the high score and the gift timer
 * in PlayerPrefs. Balances use the key "item_" plus the item id, so giving a negative amount
 * spends. A gift is due once the saved next-gift time passes; collecting adds 25 coins and
 * restarts the six-hour wait.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Economy
{
	public const string COINS = "coins";
	public const int UNLOCK_PRICE = 100;
	public const int GIFT_COINS = 25;
	/// <summary>
	/// In seconds: 6 × 60 × 60 = 21600.
	/// </summary>
	public const float GIFT_INTERVAL = 6 * 60 * 60;

	public static List<Hero> Items = new List<Hero>
	{
		new Hero { id = 0, itemID = "vader", name = "Vader" },
		new Hero { id = 1, itemID = "samurai", name = "Samurai" },
		new Hero { id = 2, itemID = "viking", name = "Viking" },
	};

	public static int GetItemBalance(string itemID) { return PlayerPrefs.GetInt("item_" + itemID); }
	public static void GiveItem(string itemID, int amount) { PlayerPrefs.SetInt("item_" + itemID, GetItemBalance(itemID) + amount); }
	public static void EquipItem(string itemID) { PlayerPrefs.SetString("equipped", itemID); }
	public static string GetEquippedItemID() { return PlayerPrefs.GetString("equipped"); }
	public static int GetHighScore() { return PlayerPrefs.GetInt("highscore"); }
	public static int GetRandomUnlockPrice() { return UNLOCK_PRICE; }

	public static void ReportHighScore(int points)
	{
		if (points > GetHighScore())
			PlayerPrefs.SetInt("highscore", points);
		PlayServicesHelper.instance.ReportScore(GetHighScore());
	}

	public static DateTime NextGiftTime()
	{
		string next = PlayerPrefs.GetString("nextGift");
		// With no saved time the first call starts the timer, so a new player's first gift is six
		// hours away rather than due.
		return next == "" ? SetNextGift() : new DateTime(long.Parse(next));
	}

	public static void CollectGift()
	{
		if (DateTime.Now < NextGiftTime())
			return;
		GiveItem(COINS, GIFT_COINS);
		SetNextGift();
	}

	static DateTime SetNextGift()
	{
		DateTime next = DateTime.Now.AddSeconds(GIFT_INTERVAL);
		PlayerPrefs.SetString("nextGift", next.Ticks.ToString());
		EconomyStart.instance.SetupNotification(GIFT_INTERVAL);
		return next;
	}
}
