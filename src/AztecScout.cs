/*
 * Runs the same patrol, chase and broadside logic as the larger enemy ship, but each side fires
 * only two cannons: 3 and 4 to the right, 1 and 2 to the left. FixedUpdate picks patrol or attack
 * by player distance while Health is positive, and starts a Die coroutine every step once it is
 * not. The reloading and dropped flags are shared by the coroutine copies that pile up.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AztecScout : MonoBehaviour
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
    public bool reloading;
    /// <summary>
    /// Above zero the ship acts; at zero or below FixedUpdate switches to sinking, and nothing in
    /// this class lowers it.
    /// </summary>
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
            // Patrol wins whenever the player is absent or beyond 30 units; attack needs strictly
            // under 30.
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
        // Every Die copy sinks the hull 0.02 units when started, so the drop accumulates step by
        // step until destruction.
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
        // Wake particles stop after 1.4 seconds; destruction follows at 4 seconds from this copy's
        // start.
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
        // currentWaypoint must hold 1 to 4 for a waypoint to be aimed at; reaching one within 5
        // units falls through to the next check at once.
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
        // The slerp fraction is the fixed step, so turning is gradual: 0.02 of the remaining angle
        // per step at a 0.02 s step.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);
        rigidbody.AddRelativeForce(Vector3.forward * 2);
    }

    public virtual IEnumerator AttackPlayer()
    {
        var playerDist = Vector3.Distance(transform.position, player.transform.position);
        // Over 10 units the scout turns 2% of the way toward the player per 0.02 s step and
        // thrusts forward.
        if (playerDist > 10)
        {
            var targetRotation = Quaternion.LookRotation(player.transform.position - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
            rigidbody.AddRelativeForce(Vector3.forward * 2);
        }
        if (playerDist < 10)
        {
            // A 20-degree target eased by SmoothStep at t = 0.02 yields only about 0.024 degrees
            // of turn per step, a slow circle around the player.
            var strafeRotation = transform.eulerAngles.y + 20;
            var strafeRotationY = Mathf.SmoothStep(transform.eulerAngles.y, strafeRotation, Time.deltaTime);
            var strafeTarget = transform.eulerAngles;
            strafeTarget.y = strafeRotationY;
            transform.eulerAngles = strafeTarget;
            rigidbody.AddRelativeForce(Vector3.forward * 2);
        }
        var hit = default(RaycastHit);
        Debug.DrawRay(transform.position, transform.right * 11, Color.green);
        // Starboard check: a ray of up to 14 units along the right side must first strike an
        // object tagged Player.
        if (Physics.Raycast(this.transform.position, transform.right, out hit, 14))
        {
            if (hit.collider.gameObject.tag == "Player")
            {
                if (!(reloading))
                {
                    audio.Play();
                    // Balls appear one unit in front of each muzzle, oriented like the cannon.
                    Instantiate(this.CannonBall, SideCannon3.position + SideCannon3.forward, SideCannon3.rotation);
                    Instantiate(this.CannonBall, SideCannon4.position + SideCannon4.forward, SideCannon4.rotation);
                    reloading = true;
                    // The wait happens inside this copy; the port check below runs only after the
                    // reload second passes.
                    yield return new WaitForSeconds(1);
                    reloading = false;
                }
            }
        }
        Debug.DrawRay(transform.position, -transform.right * 11, Color.green);
        // The port side fires cannons 1 and 2 under the same reloading gate.
        if (Physics.Raycast(this.transform.position, -transform.right, out hit, 14))
        {
            if (hit.collider.gameObject.tag == "Player")
            {
                if (!(reloading))
                {
                    audio.Play();
                    Instantiate(this.CannonBall, SideCannon1.position + SideCannon1.forward, SideCannon1.rotation);
                    Instantiate(this.CannonBall, SideCannon2.position + SideCannon2.forward, SideCannon2.rotation);
                    reloading = true;
                    yield return new WaitForSeconds(1);
                    reloading = false;
                }
            }
        }
    }
}
