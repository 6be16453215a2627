using UnityEngine;
using System.Linq;

public class HeroObject : MonoBehaviour 
{
	public int HeroID;
	[HideInInspector]
	public string ItemID;

    [HideInInspector]
	public bool bought;
	[HideInInspector]
	public string text;

	void Awake()
	{
		SetUp();
	}

	void SetUp()
	{
        // First() throws if Economy.Items has no entry for HeroID. Unbought heroes show a random
        // unlock price and near-black sprites, except those named "Shadow".
        ItemID = Economy.Items.Where(h => h.id == HeroID).First().itemID;
        bought = Economy.GetItemBalance(ItemID) > 0;
        text = bought ? Economy.Items.Where(h => h.id == HeroID).First().name : "<sprite=0>" + Economy.GetRandomUnlockPrice();
        foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
        {
            if (sprite.name != "Shadow")
                sprite.color = bought ? Color.white : new Color(0.02f, 0.02f, 0.02f);
        }
	}

	/// <summary>
	/// Re-reads the balance, so a bought hero gets its name and white sprites.
	/// </summary>
	public void Unlock()
	{
		SetUp();
	}
}
