/*
 * Holds one card's stat block, read either from a JSON object or copied from another CardInfo and
 * rescaled to a new level. The JSON constructor fills each field it finds with the right type,
 * leaves initializer defaults otherwise, then drops its reference to the JSON. The copy
 * constructor duplicates every stat and, when the level differs, scales hit points and damage by
 * 1.1 per level of difference, plus movement and area stats for the power_up class. Fields are
 * private and assigned only in the constructors, so instances never change after construction.
 */
using UnityEngine;

public class CardInfo
{
	/// <summary>
	/// Source JSON, referenced only while the JSON constructor runs; it is set back to null at the
	/// end and never set by the copy constructor, so it is null in every finished instance.
	/// </summary>
	private AMUtils.AMJSONObject data;

	private int _id;

	private string _name = string.Empty;

	private string _cclass = string.Empty;

	private string _arena = string.Empty;

	private int _cost;

	private string _country = string.Empty;

	private string _rarity = string.Empty;

	/// <summary>
	/// _count and _level default to 1 when the JSON lacks them; the copy constructor always
	/// overwrites _level.
	/// </summary>
	private int _count = 1;

	private int _level = 1;

	private float _area_radius;

	private int _damage;

	private int _crown_damage;

	private string _type = string.Empty;

	private string _target = string.Empty;

	private int _hp;

	private float _speed;

	private float _hit_speed;

	private float _range;

	private string _spawn_unit = string.Empty;

	private int _spawn_level;

	private int _spawn_time;

	private int _spawn_count;

	private int _lifetime;

	private float _armor;

	/// <summary>
	/// Defaults of -1 mark exit time and type as unset; the JSON constructor turns a missing
	/// exit_time into 1 but leaves a missing exit_type at -1.
	/// </summary>
	private float _exit_time = -1f;

	private int _exit_type = -1;

	public int level
	{
		get
		{
			return this._level;
		}
	}

	public int id
	{
		get
		{
			return this._id;
		}
	}

	public string name
	{
		get
		{
			return this._name;
		}
	}

	public string cclass
	{
		get
		{
			return this._cclass;
		}
	}

	public string arena
	{
		get
		{
			return this._arena;
		}
	}

	public string country
	{
		get
		{
			return this._country;
		}
	}

	public int cost
	{
		get
		{
			return this._cost;
		}
	}

	public string rarity
	{
		get
		{
			return this._rarity;
		}
	}

	public int count
	{
		get
		{
			return this._count;
		}
	}

	public float area_radius
	{
		get
		{
			return this._area_radius;
		}
	}

	public int damage
	{
		get
		{
			return this._damage;
		}
	}

	public int crown_damage
	{
		get
		{
			return this._crown_damage;
		}
	}

	public string type
	{
		get
		{
			return this._type;
		}
	}

	public string target
	{
		get
		{
			return this._target;
		}
	}

	public int hp
	{
		get
		{
			return this._hp;
		}
	}

	public float speed
	{
		get
		{
			return this._speed;
		}
	}

	public float hit_speed
	{
		get
		{
			return this._hit_speed;
		}
	}

	public float range
	{
		get
		{
			return this._range;
		}
	}

	public string spawn_unit
	{
		get
		{
			return this._spawn_unit;
		}
	}

	public int spawn_level
	{
		get
		{
			return this._spawn_level;
		}
	}

	public int spawn_time
	{
		get
		{
			return this._spawn_time;
		}
	}

	public int spawn_count
	{
		get
		{
			return this._spawn_count;
		}
	}

	public int lifetime
	{
		get
		{
			return this._lifetime;
		}
	}

	public float exit_time
	{
		get
		{
			return this._exit_time;
		}
	}

	public float armor
	{
		get
		{
			return this._armor;
		}
	}

	public int exit_type
	{
		get
		{
			return this._exit_type;
		}
	}

	/// <summary>
	/// Copies card and rebases it to level. A negative exit_time keeps the source's value. If the
	/// levels match, stats stay as copied; otherwise stats are multiplied by 1.1 raised to the
	/// level difference and rounded up. For example, source level 1 with damage 95 at target level
	/// 2 gives 95 × 1.1 = 104.5, stored as 105. Going down one level gives 95 × 0.909, stored as
	/// 87.
	/// </summary>
	public CardInfo(CardInfo card, int level, float exit_time = -1f)
	{
		this._id = card.id;
		this._name = card.name;
		this._cclass = card.cclass;
		this._arena = card._arena;
		this._cost = card.cost;
		this._country = card.country;
		this._rarity = card.rarity;
		this._count = card.count;
		this._type = card.type;
		this._target = card.target;
		this._speed = card.speed;
		this._hit_speed = card.hit_speed;
		this._area_radius = card.area_radius;
		this._damage = card.damage;
		this._crown_damage = card.crown_damage;
		this._hp = card.hp;
		this._range = card.range;
		this._spawn_unit = card.spawn_unit;
		this._spawn_level = card.spawn_level;
		this._spawn_time = card.spawn_time;
		this._spawn_count = card.spawn_count;
		this._lifetime = card.lifetime;
		this._armor = card.armor;
		if (exit_time < 0f)
		{
			this._exit_time = card.exit_time;
		}
		else
		{
			this._exit_time = exit_time;
		}
		if (this.exit_type < 0)
		{
			this._exit_type = card.exit_type;
		}
		else
		{
			this._exit_type = this.exit_type;
		}
		// Equal levels return before any scaling, so _spawn_level and every stat stay exactly as
		// copied.
		if (card._level == level)
		{
			this._level = level;
			return;
		}
		int levelDelta = level - card.level;
		// The multiplier compounds per level: a difference of 2 gives 1.21, and a negative
		// difference gives a multiplier below 1.
		float multiplier = Mathf.Pow(1.1f, levelDelta);
		this._level = level;
		// Only power_up cards scale area, range, speed, hit speed and armor. Each is rounded up to
		// a whole number even though the field is a float, so a range of 2.5 at one level higher
		// becomes 3.
		if (this.cclass == "power_up")
		{
			this._area_radius = Mathf.CeilToInt(this._area_radius * multiplier);
			this._range = Mathf.CeilToInt(this._range * multiplier);
			this._speed = Mathf.CeilToInt(this._speed * multiplier);
			this._hit_speed = Mathf.CeilToInt(this._hit_speed * multiplier);
			this._armor = Mathf.CeilToInt(this._armor * multiplier);
		}
		// Damage, crown damage and hp scale for every class.
		this._damage = Mathf.CeilToInt(this._damage * multiplier);
		this._crown_damage = Mathf.CeilToInt(this._crown_damage * multiplier);
		this._hp = Mathf.CeilToInt(this._hp * multiplier);
		// The spawned unit's level shifts by the same difference, so a card two levels higher also
		// spawns units two levels higher.
		this._spawn_level += levelDelta;
	}

	/// <summary>
	/// Reads each stat from json by key. A missing or wrongly typed id, name or class is logged.
	/// Arena, cost, country, rarity and count are logged only when present with the wrong type, and
	/// the remaining keys are skipped silently. Any skipped field keeps its initializer value, and
	/// numbers stored in int fields are truncated by the cast, so 3.9 becomes 3.
	/// </summary>
	public CardInfo(AMUtils.AMJSONObject json)
	{
		this.data = json;
		if (this.data.HasField("id"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("id");
			if (field.IsNumber)
			{
				this._id = (int)field.n;
			}
			else
			{
				Debug.Log("ERROR! CardInfo() Field \"id\" is not a number!");
			}
		}
		else
		{
			Debug.Log("ERROR! CardInfo() Not set field \"id\"");
		}
		if (this.data.HasField("name"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("name");
			if (field.IsString)
			{
				this._name = field.str;
			}
			else
			{
				Debug.Log("ERROR! CardInfo() Field \"name\" is not string!");
			}
		}
		else
		{
			Debug.Log("ERROR! CardInfo() Not set field \"name\"");
		}
		if (this.data.HasField("class"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("class");
			if (field.IsString)
			{
				this._cclass = field.str;
			}
			else
			{
				Debug.Log("ERROR! CardInfo() Field \"class\" is not string!");
			}
		}
		else
		{
			Debug.Log("ERROR! CardInfo() Not set field \"class\"");
		}
		if (this.data.HasField("arena"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("arena");
			if (field.IsString)
			{
				this._arena = field.str;
			}
			else
			{
				Debug.Log("ERROR! CardInfo() Field \"arena\" is not string!");
			}
		}
		if (this.data.HasField("cost"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("cost");
			if (field.IsNumber)
			{
				this._cost = (int)field.n;
			}
			else
			{
				Debug.Log("ERROR! CardInfo() Field \"cost\" is not a number!");
			}
		}
		if (this.data.HasField("country"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("country");
			if (field.IsString)
			{
				this._country = field.str;
			}
			else
			{
				Debug.Log("ERROR! CardInfo() Field \"country\" is not string!");
			}
		}
		if (this.data.HasField("rarity"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("rarity");
			if (field.IsString)
			{
				this._rarity = field.str;
			}
			else
			{
				Debug.Log("ERROR! CardInfo() Field \"rarity\" is not string!");
			}
		}
		if (this.data.HasField("count"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("count");
			if (field.IsNumber)
			{
				this._count = (int)field.n;
			}
			else
			{
				Debug.Log("ERROR! CardInfo() Field \"count\" is not a number!");
			}
		}
		if (this.data.HasField("area_radius"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("area_radius");
			if (field.IsNumber)
			{
				this._area_radius = field.n;
			}
		}
		if (this.data.HasField("damage"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("damage");
			if (field.IsNumber)
			{
				this._damage = (int)field.n;
			}
		}
		if (this.data.HasField("crown_damage"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("crown_damage");
			if (field.IsNumber)
			{
				this._crown_damage = (int)field.n;
			}
		}
		if (this.data.HasField("type"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("type");
			if (field.IsString)
			{
				this._type = field.str;
			}
		}
		if (this.data.HasField("target"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("target");
			if (field.IsString)
			{
				this._target = field.str;
			}
		}
		if (this.data.HasField("hp"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("hp");
			if (field.IsNumber)
			{
				this._hp = (int)field.n;
			}
		}
		if (this.data.HasField("speed"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("speed");
			if (field.IsNumber)
			{
				this._speed = field.n;
			}
		}
		if (this.data.HasField("hit_speed"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("hit_speed");
			if (field.IsNumber)
			{
				this._hit_speed = field.n;
			}
		}
		if (this.data.HasField("range"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("range");
			if (field.IsNumber)
			{
				this._range = field.n;
			}
		}
		if (this.data.HasField("spawn_unit"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("spawn_unit");
			if (field.IsString)
			{
				this._spawn_unit = field.str;
			}
		}
		if (this.data.HasField("spawn_level"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("spawn_level");
			if (field.IsNumber)
			{
				this._spawn_level = (int)field.n;
			}
		}
		if (this.data.HasField("spawn_time"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("spawn_time");
			if (field.IsNumber)
			{
				this._spawn_time = (int)field.n;
			}
		}
		if (this.data.HasField("spawn_count"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("spawn_count");
			if (field.IsNumber)
			{
				this._spawn_count = (int)field.n;
			}
		}
		if (this.data.HasField("lifetime"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("lifetime");
			if (field.IsNumber)
			{
				this._lifetime = (int)field.n;
			}
		}
		// A missing exit_time becomes 1, while one present but not numeric keeps the initializer's
		// -1.
		if (this.data.HasField("exit_time"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("exit_time");
			if (field.IsNumber)
			{
				this._exit_time = field.n;
			}
		}
		else
		{
			this._exit_time = 1f;
		}
		if (this.data.HasField("armor"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("armor");
			if (field.IsNumber)
			{
				this._armor = field.n;
			}
		}
		if (this.data.HasField("exit_type"))
		{
			AMUtils.AMJSONObject field = this.data.GetField("exit_type");
			if (field.IsNumber)
			{
				this._exit_type = (int)field.n;
			}
		}
		else
		{
			this._exit_type = -1;
		}
		// Dropping the reference lets the parsed JSON be released once every field is read.
		this.data = null;
	}

	/// <summary>
	/// Builds a one-line summary: identity fields always, then each stat only when it is positive
	/// or non-empty, and finally exit_time and exit_type unconditionally. It is declared without
	/// override, so it hides object.ToString and runs only when called through a CardInfo-typed
	/// reference.
	/// </summary>
	public string ToString()
	{
		string text = "Card id:" + this._id + " " + this._name + " " + this._cclass + " " + this._arena
			+ " cost:" + this._cost + " " + this._country + " " + this._rarity + " count:" + this._count
			+ " level:" + this._level;
		if (this._area_radius > 0f)
		{
			text = text + " area_radius:" + this._area_radius;
		}
		if (this._damage > 0)
		{
			text = text + " damage:" + this._damage;
		}
		if (this._crown_damage > 0)
		{
			text = text + " crown_damage:" + this._crown_damage;
		}
		if (this._type != string.Empty)
		{
			text = text + " type:" + this._type;
		}
		if (this._target != string.Empty)
		{
			text = text + " target:" + this._target;
		}
		if (this._hp > 0)
		{
			text = text + " hp:" + this._hp;
		}
		if (this._speed > 0f)
		{
			text = text + " speed:" + this._speed;
		}
		if (this._hit_speed > 0f)
		{
			text = text + " hit_speed:" + this._hit_speed;
		}
		if (this._range > 0f)
		{
			text = text + " range:" + this._range;
		}
		if (this._spawn_unit != string.Empty)
		{
			text = text + " spawn_unit:" + this._spawn_unit;
		}
		if (this._spawn_level > 0)
		{
			text = text + " spwan_level:" + this._spawn_level;
		}
		if (this._spawn_time > 0)
		{
			text = text + " spwan_time:" + this._spawn_time;
		}
		if (this._spawn_count > 0)
		{
			text = text + " spwan_count:" + this._spawn_count;
		}
		if (this._lifetime > 0)
		{
			text = text + " lifetime:" + this._lifetime;
		}
		if (this._armor > 0f)
		{
			text = text + " armor:" + this._armor;
		}
		text = text + " exit_time:" + this._exit_time;

		return text + " exit_type:" + this._exit_type;
	}
}
