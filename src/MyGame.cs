using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle scene: the local player's army and hand, the field grids, field-to-scene mapping, and
/// the end of the battle.
/// </summary>
public class MyGame : MonoBehaviour
{
	public static MyGame instance;

	public Army army;
	public int playerIndex;
	public int[,] clickCards;
	public int[,] battlefield;
	public Text[] Score;
	public GameObject[] StarPath;
	public GameObject[] kol;
	public CardsManager cManager;
	public Sprite[] polya;
	public Image fiveCard;
	public GameObject tutorialHand;
	public GameObject tutorialText;
	public int tutorCnt;
	public NTSound winSound;
	public NTSound loseSound;

	public event Action<int, int, int> UpdateFinishData;

	public Vector3 FieldToScenePosition(Vector2 fieldPos) { throw new NotImplementedException(); }
	public Vector2 SceneToFieldPosition(Vector3 scenePos) { throw new NotImplementedException(); }
	public float ValueSlider(int hp) { throw new NotImplementedException(); }
	public void MoveHand() { throw new NotImplementedException(); }
}
