/*
 * Returns a random line from the list at index hero.id, so the three lists follow the ids 0 to 2
 * of Economy.Items.
 */
using UnityEngine;

public static class QuotesManager
{
	static readonly string[][] quotes =
	{
		new[] { "Come closer. Both of you.", "I can hear your boots.", "Your aim has not improved." },
		new[] { "One cut is enough.", "Patience wins battles.", "The blade is waiting." },
		new[] { "More of them? Good.", "My axe is hungry.", "Line up, little ones." },
	};

	public static string RandomQuoteByHero(Hero hero)
	{
		string[] lines = quotes[hero.id];
		return lines[Random.Range(0, lines.Length)];
	}
}
