/// <summary>
/// An owned card: how many copies the player holds, its level and its shop price.
/// </summary>
public class Card
{
	public int id;
	public int count;
	public int level;
	public int shopCost;

	public Card(int id, int count, int level, int shopCost)
	{
		this.id = id;
		this.count = count;
		this.level = level;
		this.shopCost = shopCost;
	}
}
