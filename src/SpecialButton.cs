/*
 * Game-over offer: Show prefers a due gift, then an unlock needing enough coins and a locked hero,
 * and returns the tween time, or 0 with nothing shown; Click collects the gift or flags the unlock
 * and reloads.
 */
using System;
using System.Linq;

public class SpecialButton : UIanimations
{
	public const string GIFT = "gift";
	public const string UNLOCK = "unlock";

	public string offer = "";

	public new float Show()
	{
		if (DateTime.Now >= Economy.NextGiftTime())
			offer = GIFT;
		else if (Economy.GetItemBalance(Economy.COINS) >= Economy.GetRandomUnlockPrice() && Heros.instance.heros.Any(h => !h.bought))
			offer = UNLOCK;
		else
			offer = "";
		if (offer == "")
			return 0f;
		base.Show();
		return DURATION;
	}

	public void Click()
	{
		Hide();
		if (offer == GIFT)
			Economy.CollectGift();
		else if (offer == UNLOCK)
		{
			EconomyStart.unlock = true;
			ReloadManager.instance.Reload();
		}
		offer = "";
	}
}
