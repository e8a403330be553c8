/// <summary>
/// Power-up state of a unit for the ussr, usa and germany channels (0 or 1 each), compared by value.
/// </summary>
public class PowerUpColor
{
	public int pwrUp_1;
	public int pwrUp_2;
	public int pwrUp_3;

	public PowerUpColor Clone()
	{
		return (PowerUpColor)MemberwiseClone();
	}

	public override bool Equals(object obj)
	{
		PowerUpColor other = obj as PowerUpColor;
		return other != null && pwrUp_1 == other.pwrUp_1 && pwrUp_2 == other.pwrUp_2 && pwrUp_3 == other.pwrUp_3;
	}

	public override int GetHashCode()
	{
		return pwrUp_1 | (pwrUp_2 << 1) | (pwrUp_3 << 2);
	}

	public static bool operator ==(PowerUpColor a, PowerUpColor b)
	{
		return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
	}

	public static bool operator !=(PowerUpColor a, PowerUpColor b)
	{
		return !(a == b);
	}
}
