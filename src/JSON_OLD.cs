/// <summary>
/// An empty class whose only member is a parameterless constructor that does nothing.
/// </summary>
public class JSON_OLD
{
	public JSON_OLD()
	{
	}
}
