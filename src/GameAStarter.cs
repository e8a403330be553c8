/*
 * Component whose only behaviour is hiding its own GameObject through CloseAnim.
 */
using UnityEngine;

public class GameAStarter : MonoBehaviour 
{
	void Start () 
    {
		
	}
	
	void Update () 
    {
	}

    public void CloseAnim()
    {
        gameObject.SetActive(false);
    }
}
