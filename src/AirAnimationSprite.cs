/*
 * Switches a left and right particle effect on and off together, stopping both at Start so they
 * stay idle until Play is called.
 */
using UnityEngine;

public class AirAnimationSprite : MonoBehaviour {

    public GameObject particLeft;
    public GameObject particRight;


    // Use this for initialization
    void Start () {
        // Each GameObject needs a ParticleSystem component.
        particRight.GetComponent<ParticleSystem>().Stop();
        particLeft.GetComponent<ParticleSystem>().Stop();
    }
	
    public void Play()
    {
        particRight.GetComponent<ParticleSystem>().Play();
        particLeft.GetComponent<ParticleSystem>().Play();
    }
    public void Stop()
    {
        particRight.GetComponent<ParticleSystem>().Stop();
        particLeft.GetComponent<ParticleSystem>().Stop();
    }

}
