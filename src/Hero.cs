/// <summary>
/// Catalog entry; id also picks the hero's QuotesManager quote list.
/// </summary>
public class Hero
{
	public int id;
	public string itemID;
	public string name;
}
