/// <summary>
/// The opponent of a battle: the army the AI plays and its country.
/// </summary>
public class EnemyProfile
{
	public Army army;
	public int countryId;
}
