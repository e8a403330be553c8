using UnityEngine;

/// <summary>
/// The main menu's battle button; enemyProfile holds the matched opponent, null for a random one.
/// </summary>
public class ToTheBattle : MonoBehaviour
{
	public static EnemyProfile enemyProfile;
}
