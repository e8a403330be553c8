/*
 * Gives an air striker its own sounds: Start puts one clip in each list, Update restarts the
 * looping move sound when it stops, and KillUnit swaps move and attack sounds for the death sound
 * and an explosion. Firing plays every fire particle system with the attack sound; the other
 * animation hooks do nothing.
 */
using UnityEngine;

public class U2 : AirStriker
{
    public override void Start() {
        // Each list is cleared before its clip is added so that index 0, used by every other
        // method here, holds this unit's sound.
        moveSound.Clear();
        attackSound.Clear();
        deathSound.Clear();
        moveSound.Add(NTSound.GetSound("U2Move"));
        moveSound[0].audioSource.loop = true;
        attackSound.Add(NTSound.GetSound("U2Attack"));
        attackSound[0].audioSource.loop = false;
        deathSound.Add(NTSound.GetSound("U2Kill"));
        deathSound[0].audioSource.loop = false;
        base.Start();
    }

    protected override void endExitTimer()
    {    
        moveSound[0].audioSource.Play();
        base.endExitTimer();
    }

    public override void Update() {
        if (isAvailable && !moveSound[0].audioSource.isPlaying) {
            moveSound[0].Play();
        }
        base.Update ();
    }

    public override void init() {
        base.init (); 
    }

    protected override void KillUnit(float delay = 1.0f) 
    {
        moveSound[0].audioSource.Stop();
        attackSound[0].audioSource.Stop();
        deathSound[0].audioSource.Play();
        selfExplode.Play(true);
        base.KillUnit (delay);
    }

    public override void animFireStop () {}

    public override void animFirePlay ()
    {
        for (int i = 0; i < fireAnimation.Length; i++)
        {
            fireAnimation [i].Play(true);
        }
        attackSound[0].Play();
    }

    public override void animSelfStop () {}
    public override void animSelfPlay () {}

}
