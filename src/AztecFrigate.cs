/*
 * Drives an enemy ship each physics step: while Health is above zero it patrols four waypoints
 * when the player is missing or over 30 units away, and otherwise closes in, circles and fires
 * broadsides. FixedUpdate starts a new AttackPlayer coroutine every step in range, so the shared
 * reloading flag is what spaces volleys a second apart. At zero Health or below it starts a Die
 * coroutine every step instead, which sinks and tilts the hull, then leaves a Drop and removes the
 * ship.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AztecFrigate : MonoBehaviour
{
    public GameObject player;
    public Transform Waypoint1;
    public Transform Waypoint2;
    public Transform Waypoint3;
    public Transform Waypoint4;
    public int currentWaypoint;
    public GameObject Ship;
    public Rigidbody CannonBall;
    public Transform SideCannon1;
    public Transform SideCannon2;
    public Transform SideCannon3;
    public Transform SideCannon4;
    public Transform SideCannon5;
    public Transform SideCannon6;
    public Transform SideCannon7;
    public Transform SideCannon8;
    /// <summary>
    /// Shared by all running AttackPlayer copies: any volley sets it for one second, and every copy
    /// checks it before firing.
    /// </summary>
    public bool reloading;
    public int Health;
    public GameObject Drop;
    bool dropped; // Set by the first Die to end, so copies ending in the same frame drop nothing more
    public ParticleEmitter Wake;

    public virtual void FixedUpdate()
    {
        if (player == null)
            player = GameObject.FindWithTag("Player");
        float playerDist = default(float);
        if (Health > 0)
        {
            if (player != null)
                playerDist = Vector3.Distance(transform.position, player.transform.position);
            // With no player, playerDist stays 0, so the null test alone picks patrol; at exactly
            // 30 units neither branch runs and the ship gets no steering or thrust this step.
            if (playerDist > 30 || player == null)
                FollowWaypoints();
            else if (playerDist < 30)
            {
                StartCoroutine(AttackPlayer());
            }
        }
        else
        {
            // Runs again each physics step while the object lives, so the first part of Die below
            // repeats every step.
            StartCoroutine(Die());
        }
    }

    public virtual IEnumerator Die()
    {
        // Each copy lowers the hull 0.02 units at once; at 50 steps a second that sinks it about
        // one unit per second.
        var yShipPos = this.Ship.transform.position.y - 0.02f;
        var targetPos = this.Ship.transform.position;
        targetPos.y = yShipPos;
        this.Ship.transform.position = targetPos;
        var tiltX = this.Ship.transform.rotation.x + 0.004f;
        var tiltedX = this.Ship.transform.rotation;
        tiltedX.x = tiltX;
        this.Ship.transform.rotation = tiltedX;
        var tiltY = this.Ship.transform.rotation.y + 0.004f;
        var tiltedY = this.Ship.transform.rotation;
        tiltedY.y = tiltY;
        this.Ship.transform.rotation = tiltedY;
        // The wake stops 1.4 seconds after a copy starts, and the Drop and Destroy follow 2.6
        // seconds later, four seconds in.
        yield return new WaitForSeconds(1.4f);
        Wake.emit = false;
        yield return new WaitForSeconds(2.6f);
        if (!dropped) Instantiate(Drop, this.transform.position, this.transform.rotation);
        dropped = true;
        Destroy(this.gameObject);
    }

    public virtual void FollowWaypoints()
    {
        var targetRotation = default(Quaternion);
        // These are sequential ifs, not else-ifs: coming within 5 units switches the target in the
        // same call, while the wrap from 4 back to 1 takes effect on the next call.
        if (currentWaypoint == 1)
        {
            targetRotation = Quaternion.LookRotation(Waypoint1.position - transform.position);
            if (Vector3.Distance(transform.position, Waypoint1.position) < 5)
                currentWaypoint = 2;
        }
        if (currentWaypoint == 2)
        {
            targetRotation = Quaternion.LookRotation(Waypoint2.position - transform.position);
            if (Vector3.Distance(transform.position, Waypoint2.position) < 5)
                currentWaypoint = 3;
        }
        if (currentWaypoint == 3)
        {
            targetRotation = Quaternion.LookRotation(Waypoint3.position - transform.position);
            if (Vector3.Distance(transform.position, Waypoint3.position) < 5)
                currentWaypoint = 4;
        }
        if (currentWaypoint == 4)
        {
            targetRotation = Quaternion.LookRotation(Waypoint4.position - transform.position);
            if (Vector3.Distance(transform.position, Waypoint4.position) < 5)
                currentWaypoint = 1;
        }
        // Time.deltaTime here is the fixed step, so at 0.02 each call turns the ship 2% of the
        // remaining angle toward the waypoint.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);
        rigidbody.AddRelativeForce(Vector3.forward * 2);
    }

    public virtual IEnumerator AttackPlayer()
    {
        var playerDist = Vector3.Distance(transform.position, player.transform.position);
        if (playerDist > 10)
        {
            var targetRotation = Quaternion.LookRotation(player.transform.position - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
            rigidbody.AddRelativeForce(Vector3.forward * 2);
        }
        if (playerDist < 10)
        {
            // These turn the heading, in degrees.
            var strafeRotation = transform.eulerAngles.y + 20;
            // With t = 0.02, SmoothStep covers 3t² − 2t³ = 0.001184 of the 20-degree span, about
            // 0.024 degrees of yaw per step while circling.
            var strafeRotationY = Mathf.SmoothStep(transform.eulerAngles.y, strafeRotation, Time.deltaTime);
            var strafeTarget = transform.eulerAngles;
            strafeTarget.y = strafeRotationY;
            transform.eulerAngles = strafeTarget;
            rigidbody.AddRelativeForce(Vector3.forward * 2);
        }
        var hit = default(RaycastHit);
        // The green scene-view line is 11 units long; the raycast it marks reaches 14.
        Debug.DrawRay(transform.position, transform.right * 11, Color.green);
        if (Physics.Raycast(this.transform.position, transform.right, out hit, 14))
        {
            if (hit.collider.gameObject.tag == "Player")
            {
                if (!(reloading))
                {
                    Debug.Log("Done");
                    audio.Play();
                    Instantiate(this.CannonBall, SideCannon5.position + SideCannon5.forward, SideCannon5.rotation);
                    Instantiate(this.CannonBall, SideCannon6.position + SideCannon6.forward, SideCannon6.rotation);
                    Instantiate(this.CannonBall, SideCannon7.position + SideCannon7.forward, SideCannon7.rotation);
                    Instantiate(this.CannonBall, SideCannon8.position + SideCannon8.forward, SideCannon8.rotation);
                    reloading = true;
                    // This copy holds here for the reload, so its own port check runs a second
                    // after a starboard volley.
                    yield return new WaitForSeconds(1);
                    reloading = false;
                }
            }
        }
        Debug.DrawRay(transform.position, -transform.right * 11, Color.green);
        // The port side uses cannons 1 to 4 behind the same flag, so a volley on either side holds
        // back both.
        if (Physics.Raycast(this.transform.position, -transform.right, out hit, 14))
        {
            if (hit.collider.gameObject.tag == "Player")
            {
                if (!(reloading))
                {
                    audio.Play();
                    Instantiate(this.CannonBall, SideCannon1.position + SideCannon1.forward, SideCannon1.rotation);
                    Instantiate(this.CannonBall, SideCannon2.position + SideCannon2.forward, SideCannon2.rotation);
                    Instantiate(this.CannonBall, SideCannon3.position + SideCannon3.forward, SideCannon3.rotation);
                    Instantiate(this.CannonBall, SideCannon4.position + SideCannon4.forward, SideCannon4.rotation);
                    reloading = true;
                    yield return new WaitForSeconds(1);
                    reloading = false;
                }
            }
        }
    }
}
