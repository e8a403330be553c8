/*
 * An area bomber that installs its own looping move sound and its one-shot attack and death sounds
 * before base start-up, and starts the move loop when the exit timer ends. On death it stops the
 * move and attack sounds and plays the death sound and explosion. Firing plays every fire effect
 * plus the attack sound; the other animation hooks do nothing.
 */
using UnityEngine;

public class AirShip : AirBomber {

	// Use this for initialization
	public override void Start () {
        // The sound lists are cleared first so that index 0 holds this unit's own sound, because
        // the later methods address index 0 directly.
        turnRadius = 2f;
        moveSound.Clear();
        attackSound.Clear();
        deathSound.Clear();
        moveSound.Add(NTSound.GetSound("AirShipMove"));
        moveSound[0].audioSource.loop = true;
        attackSound.Add(NTSound.GetSound("AirShipAttack"));
        attackSound[0].audioSource.loop = false;
        deathSound.Add(NTSound.GetSound("AirShipKill"));
        deathSound[0].audioSource.loop = false;
        base.Start();
    }

    protected override void endExitTimer()
    {
        moveSound[0].audioSource.Play();
        base.endExitTimer(); 
    }

    // Update is called once per frame
    public override void Update () {
        base.Update();
    }

    public override void init()
    {
        base.init();
    }

    override protected void KillUnit(float delay = 1f)
    {
        moveSound[0].audioSource.Stop();
        attackSound[0].audioSource.Stop();
        deathSound[0].audioSource.Play();
        selfExplode.Play(true);
        base.KillUnit(delay);
    }
      
    public override void animFireStop()
    {

    }

    public override void animFirePlay()
    {
        for (int i = 0 ; i < fireAnimation.Length; i ++)
        {
            fireAnimation[i].Play(true);
        }
        attackSound[0].Play();
    }

    public override void animSelfStop()
    {

    }

    public override void animSelfPlay()
    {

    }
}
