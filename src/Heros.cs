/*
 * Lays heroes out in a row 3 units apart and scrolls the row so the selected one lands at local x
 * 0 of the row's parent, with Next and Previous wrapping. Buy spends the unlock price on a random
 * locked hero and selects it; Choose equips the selected hero only if it is bought.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Heros : MonoBehaviour
{
	public const float SPACING = 3f;

	public static Heros instance;
	public List<HeroObject> heros;
	public int selected;

	void Awake()
	{
		instance = this;
		heros = GetComponentsInChildren<HeroObject>().ToList();
		for (int i = 0; i < heros.Count; i++)
			Place(heros[i]);
	}

	void Start()
	{
		SelectEquipped();
	}

	void Place(HeroObject hero)
	{
		hero.transform.localPosition = new Vector3(heros.IndexOf(hero) * SPACING, 0, 0);
	}

	void Select(int index)
	{
		selected = index;
		// Index 2 sits at local x 6, so moving the row to -6 centres it.
		transform.localPosition = new Vector3(-index * SPACING, 0, 0);
	}

	void SelectEquipped()
	{
		Select(heros.FindIndex(h => h.ItemID == Economy.GetEquippedItemID()));
	}

	public void Next()
	{
		Select((selected + 1) % heros.Count);
	}

	public void Previous()
	{
		// Adding Count keeps the operand non-negative: from 0 with 3 heroes, (0 + 3 - 1) % 3 = 2.
		Select((selected + heros.Count - 1) % heros.Count);
	}

	public void Buy()
	{
		var locked = heros.Where(h => !h.bought).ToList();
		int price = Economy.GetRandomUnlockPrice();
		if (locked.Count == 0 || Economy.GetItemBalance(Economy.COINS) < price)
			return;
		HeroObject hero = locked[Random.Range(0, locked.Count)];
		Economy.GiveItem(Economy.COINS, -price);
		Economy.GiveItem(hero.ItemID, 1);
		hero.Unlock();
		Select(heros.IndexOf(hero));
	}

	public void Choose()
	{
		EconomyStart.unlock = false;
		if (!heros[selected].bought)
			return;
		HeroObject current = HeroManager.instance.GetComponent<HeroObject>();
		current.transform.SetParent(transform, false);
		Place(current);
		Destroy(HeroManager.instance);
		Economy.EquipItem(heros[selected].ItemID);
		GameManager.instance.SetUpHero();
	}

	public void Back()
	{
		EconomyStart.unlock = false;
		SelectEquipped();
	}
}
