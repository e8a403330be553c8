using UnityEngine;

/// <summary>
/// Component with empty Start and Update; it holds no state or behaviour.
/// </summary>
public class AttackInfo : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
