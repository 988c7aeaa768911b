/*
 * Fires cannonballs from three batteries (a front pair and a left and right broadside) by cloning
 * the CannonBall rigidbody at muzzle transforms and subtracting each shot from Ammo. Each fire
 * method is a coroutine, so callers must start it with StartCoroutine. It plays the attached
 * audio, spawns all its balls in one frame, then holds its own loading flag true for one second
 * for other code to read. The broadsides always fire cannons 1 to 3 and add cannons 4 to 6 as vv
 * passes 8, 10 and 12.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Cannons : MonoBehaviour
{
    public Rigidbody CannonBall;

    public Transform LeftCannon1;

    public Transform LeftCannon2;

    public Transform LeftCannon3;

    public Transform LeftCannon4;

    public Transform LeftCannon5;

    public Transform LeftCannon6;

    public Transform RightCannon1;

    public Transform RightCannon2;

    public Transform RightCannon3;

    public Transform RightCannon4;

    public Transform RightCannon5;

    public Transform RightCannon6;

    public Transform FrontCannonA;

    public Transform FrontCannonB;

    public bool Reloading;

    public bool Leftloading;

    public bool Rightloading;

    public int vv;

    public int Ammo;

    public int MaxAmmo;

    public virtual IEnumerator fireFront()
    {
        audio.Play();

        Ammo -= 2;
        // Spawning at position plus forward puts each ball one unit ahead of the muzzle along its
        // facing, not at the transform's origin.
        Instantiate(CannonBall, FrontCannonA.position + FrontCannonA.forward, FrontCannonA.rotation);
        Instantiate(CannonBall, FrontCannonB.position + FrontCannonB.forward, FrontCannonB.rotation);

        Reloading = true;
        yield return new WaitForSeconds(1);
        Reloading = false;
    }

    public virtual IEnumerator fireLeft()
    {
        audio.Play();

        Ammo -= 3;
        Leftloading = true;
        Instantiate(CannonBall, LeftCannon1.position + LeftCannon1.forward, LeftCannon1.rotation);
        Instantiate(CannonBall, LeftCannon2.position + LeftCannon2.forward, LeftCannon2.rotation);
        Instantiate(CannonBall, LeftCannon3.position + LeftCannon3.forward, LeftCannon3.rotation);

        // The thresholds stack, and Ammo falls by the number of balls fired: vv of 9 or 10 fires
        // four, 11 or 12 fires five, and 13 or more fires all six, so vv 11 costs 3 + 1 + 1 = 5.
        if (vv > 8)
        {
            Instantiate(CannonBall, LeftCannon4.position + LeftCannon4.forward, LeftCannon4.rotation);
            Ammo--;
        }

        if (vv > 10)
        {
            Instantiate(CannonBall, LeftCannon5.position + LeftCannon5.forward, LeftCannon5.rotation);
            Ammo--;
        }

        if (vv > 12)
        {
            Instantiate(CannonBall, LeftCannon6.position + LeftCannon6.forward, LeftCannon6.rotation);
            Ammo--;
        }

        yield return new WaitForSeconds(1);
        Leftloading = false;
    }

    public virtual IEnumerator fireRight()
    {
        audio.Play();

        Ammo -= 3;
        Rightloading = true;
        Instantiate(CannonBall, RightCannon1.position + RightCannon1.forward, RightCannon1.rotation);
        Instantiate(CannonBall, RightCannon2.position + RightCannon2.forward, RightCannon2.rotation);
        Instantiate(CannonBall, RightCannon3.position + RightCannon3.forward, RightCannon3.rotation);

        // Uses the same stacking thresholds and Ammo cost as the left broadside.
        if (vv > 8)
        {
            Instantiate(CannonBall, RightCannon4.position + RightCannon4.forward, RightCannon4.rotation);
            Ammo--;
        }

        if (vv > 10)
        {
            Instantiate(CannonBall, RightCannon5.position + RightCannon5.forward, RightCannon5.rotation);
            Ammo--;
        }

        if (vv > 12)
        {
            Instantiate(CannonBall, RightCannon6.position + RightCannon6.forward, RightCannon6.rotation);
            Ammo--;
        }

        yield return new WaitForSeconds(1);
        Rightloading = false;
    }
}
