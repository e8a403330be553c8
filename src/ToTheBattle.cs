using UnityEngine;

/// <summary>
/// The main menu's battle button; enemyProfile holds the matched opponent, null for a random one.
/// </summary>
public class ToTheBattle : MonoBehaviour
{
	public static EnemyProfile enemyProfile;

	/// <summary>Starts a normal (not tutorial) battle.</summary>
	public void StartBattle()
	{
		BaseProfile.instance.tutorial = false;
		Main.instance.LoadScene("Game");
	}
}
