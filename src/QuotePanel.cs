/*
 * Speech bubble whose text object is hidden from Awake until ShowQuote sets and activates it.
 */
using UnityEngine;
using TMPro;

public class QuotePanel : MonoBehaviour
{
	public static QuotePanel instance;
	public TextMeshProUGUI text;

	void Awake()
	{
		instance = this;
		Hide();
	}

	public void ShowQuote(string quote)
	{
		text.text = quote;
		text.gameObject.SetActive(true);
	}

	public void Hide()
	{
		text.gameObject.SetActive(false);
	}
}
