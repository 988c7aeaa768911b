/*
 * Controls a larger enemy ship that patrols and attacks like the smaller ones, but pushes with
 * force 3 instead of 2 and checks three firing arcs in turn: straight ahead with two bow cannons,
 * then the right side with cannons 6 to 10, then the left with 1 to 5. Each arc needs a ray hit on
 * the player within 14 units and a clear reloading flag, and a volley pauses that coroutine for a
 * second before the next arc is checked. FixedUpdate starts one AttackPlayer copy per step in
 * range and one Die copy per step once Health is not positive.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyShipCruiser : MonoBehaviour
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
    public Transform SideCannon9;
    public Transform SideCannon10;
    public Transform FrontCannonA;
    public Transform FrontCannonB;
    /// <summary>
    /// This gate is shared by all AttackPlayer copies and all three arcs; it is true for the second
    /// after any volley.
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
            // Distance 0 stands for no player, so patrol is chosen through the null test; exactly
            // 30 selects neither path.
            if (playerDist > 30 || player == null)
                FollowWaypoints();
            else if (playerDist < 30)
            {
                StartCoroutine(AttackPlayer());
            }
        }
        else
        {
            StartCoroutine(Die());
        }
    }

    public virtual IEnumerator Die()
    {
        // At 0.02 units per copy and one copy per step, 200 steps lower the hull 4 units, the span
        // before the first copy destroys it at a 0.02 s step.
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
        // After 1.4 s the wake stops; after 2.6 s more the Drop spawns once and the ship is
        // removed.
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
        // Waypoints must be numbered 1 to 4; if several lie within 5 units, one call can advance
        // past them all up to 4.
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
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);
        // Cruiser thrust is 3 along its own forward axis, here and in both attack branches.
        rigidbody.AddRelativeForce(Vector3.forward * 3);
    }

    public virtual IEnumerator AttackPlayer()
    {
        var playerDist = Vector3.Distance(transform.position, player.transform.position);
        // In the approach branch, more than 10 units off, it lerps 2% of the way to face the
        // player per 0.02 s step.
        if (playerDist > 10)
        {
            var targetRotation = Quaternion.LookRotation(player.transform.position - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
            rigidbody.AddRelativeForce(Vector3.forward * 3);
        }
        if (playerDist < 10)
        {
            // Strafe step is +10 degrees here, half the smaller ships' +20.
            var strafeRotation = transform.eulerAngles.y + 10;
            // SmoothStep at t = 0.02 covers 0.001184 of the 10-degree span, about 0.012 degrees of
            // yaw per step.
            var strafeRotationY = Mathf.SmoothStep(transform.eulerAngles.y, strafeRotation, Time.deltaTime);
            var strafeTarget = transform.eulerAngles;
            strafeTarget.y = strafeRotationY;
            transform.eulerAngles = strafeTarget;
            rigidbody.AddRelativeForce(Vector3.forward * 3);
        }
        var hit = default(RaycastHit);
        // The bow arc is checked first, so with the player dead ahead the bow guns fire before
        // either broadside is tested.
        Debug.DrawRay(transform.position, transform.forward * 11, Color.green);
        if (Physics.Raycast(this.transform.position, transform.forward, out hit, 14))
        {
            if (hit.collider.gameObject.tag == "Player")
            {
                if (!(reloading))
                {
                    audio.Play();
                    // Each ball spawns one unit along the muzzle's forward axis, rotated like the
                    // cannon.
                    Instantiate(this.CannonBall, FrontCannonA.position + FrontCannonA.forward, FrontCannonA.rotation);
                    Instantiate(this.CannonBall, FrontCannonB.position + FrontCannonB.forward, FrontCannonB.rotation);
                    reloading = true;
                    // This copy resumes after one second and only then tests the starboard arc,
                    // with reloading cleared.
                    yield return new WaitForSeconds(1);
                    reloading = false;
                }
            }
        }
        Debug.DrawRay(transform.position, transform.right * 11, Color.green);
        // Starboard arc: a 14-unit ray to the right must hit an object tagged Player.
        if (Physics.Raycast(this.transform.position, transform.right, out hit, 14))
        {
            if (hit.collider.gameObject.tag == "Player")
            {
                if (!(reloading))
                {
                    audio.Play();
                    // Five balls come from cannons 6 to 10, with one sound for the whole volley.
                    Instantiate(this.CannonBall, SideCannon6.position + SideCannon6.forward, SideCannon6.rotation);
                    Instantiate(this.CannonBall, SideCannon7.position + SideCannon7.forward, SideCannon7.rotation);
                    Instantiate(this.CannonBall, SideCannon8.position + SideCannon8.forward, SideCannon8.rotation);
                    Instantiate(this.CannonBall, SideCannon9.position + SideCannon9.forward, SideCannon9.rotation);
                    Instantiate(this.CannonBall, SideCannon10.position + SideCannon10.forward, SideCannon10.rotation);
                    reloading = true;
                    yield return new WaitForSeconds(1);
                    reloading = false;
                }
            }
        }
        Debug.DrawRay(transform.position, -transform.right * 11, Color.green);
        // The port arc, reached last, fires cannons 1 to 5 under the same one-second gate.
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
                    Instantiate(this.CannonBall, SideCannon5.position + SideCannon5.forward, SideCannon5.rotation);
                    reloading = true;
                    yield return new WaitForSeconds(1);
                    reloading = false;
                }
            }
        }
    }
}
