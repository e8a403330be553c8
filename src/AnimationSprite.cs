/*
 * Forwards Play and Stop to the linked Unit's fire animation, stopping it at Start.
 */
using UnityEngine.UI;
using UnityEngine;

public class AnimationSprite : MonoBehaviour {

    public Unit UtSc;

    // Use this for initialization
    void Start () {

        UtSc.animFireStop();
    }
	
    public void Play()
    {
        UtSc.animFirePlay();
    }
    public void Stop()
    {
        UtSc.animFireStop();
    }

}
