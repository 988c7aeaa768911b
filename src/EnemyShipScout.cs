/*
 * Steers an enemy ship each physics step. It patrols four waypoints in a loop until a
 * player-tagged object comes within 30 units. Then it chases or circles that object and fires a
 * three-gun broadside from whichever side a raycast finds it on. FixedUpdate picks the mode and
 * starts a fresh AttackPlayer or Die coroutine on every step that needs one, so many can run at
 * once. The shared reloading and dropped flags keep those overlapping coroutines from doubling a
 * volley or a drop. Once Health reaches 0 the ship sinks, its wake stops, and about 4 seconds
 * later it leaves Drop behind and destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyShipScout : MonoBehaviour
{
    public GameObject player;
    
    public Transform Waypoint1;
    
    public Transform Waypoint2;

    public Transform Waypoint3;

    public Transform Waypoint4;
    
    /// <summary>
    /// Index of the waypoint being steered for, 1 to 4. Any other value matches no branch in
    /// FollowWaypoints, so the target rotation stays identity and the waypoint never advances.
    /// </summary>
    public int currentWaypoint;
    
    public GameObject Ship;
    
    public Rigidbody CannonBall;
    
    public Transform SideCannon1;
    
    public Transform SideCannon2;
    
    public Transform SideCannon3;
    
    public Transform SideCannon4;
    
    public Transform SideCannon5;
    
    public Transform SideCannon6;

    /// <summary>
    /// Shared by every running AttackPlayer coroutine. It stays true for 1 second after a
    /// broadside, so overlapping coroutines fire at most one volley in that time.
    /// </summary>
    public bool reloading;
    
    public int Health;

    public GameObject Drop;
    bool dropped; // Set by the first Die to end, so copies ending in the same frame drop nothing more

    public ParticleEmitter Wake;

    public virtual void FixedUpdate()
    {
        // The tag search runs only while player is unset, and again if the player object is
        // destroyed.
        if (player == null) {
			player = GameObject.FindWithTag("Player");
		}
        float playerDist = 0;
        // With Health at or below 0, every step starts another Die, so the sinking motion repeats
        // each step until the object is destroyed.
        if (Health > 0){
        if (player != null) {
			playerDist = Vector3.Distance(transform.position, player.transform.position);
		}
        // With no player found, playerDist stays 0, so the null test is what sends the ship back
        // to patrol instead of attacking.
        if (playerDist > 30 ||player == null) {
			FollowWaypoints();
		}
        else {
			if (playerDist >= 30) {
				return;
			}
			// A new coroutine starts on every physics step in range. Its turning and thrust happen
			// at once, before its first yield.
			StartCoroutine(AttackPlayer());
		}
        } else {StartCoroutine(Die());}
    }

    public virtual IEnumerator Die()
    {
        // This runs before the first yield, so each Die started from FixedUpdate adds one nudge:
        // 0.02 lower and 0.004 more on the rotation's x and y components. At a 0.02 s fixed step
        // that is 50 nudges, about 1 unit of sinking, per second.
        Ship.transform.position = new Vector3(Ship.transform.position.x, Ship.transform.position.y - .02f, Ship.transform.position.z);
        Ship.transform.rotation = new Quaternion(Ship.transform.rotation.x + .004f, Ship.transform.rotation.y, Ship.transform.rotation.z, Ship.transform.rotation.w);
        Ship.transform.rotation = new Quaternion(Ship.transform.rotation.x, Ship.transform.rotation.y + .004f, Ship.transform.rotation.z, Ship.transform.rotation.w);
        yield return new WaitForSeconds(1.4f);
        Wake.emit = false;
        yield return new WaitForSeconds(2.6f);
        if (!dropped) Instantiate(Drop, transform.position, transform.rotation);
        dropped = true;
        Destroy(gameObject);
    }

    public virtual void FollowWaypoints()
    {
        var waypointRotation = Quaternion.identity; // Creates the quaternion for following waypoints.
        // The four checks run in sequence. Coming within 5 units of a waypoint lets the next block
        // retarget in the same call. From 4 back to 1, the new target takes effect only on the
        // next step, since block 1 has already run.
        if (currentWaypoint == 1) {
			waypointRotation = Quaternion.LookRotation(Waypoint1.position - transform.position);
			if (Vector3.Distance(transform.position, Waypoint1.position) < 5) {
				currentWaypoint = 2;
			}
		}

        if (currentWaypoint == 2) {
			waypointRotation = Quaternion.LookRotation(Waypoint2.position - transform.position);
			if (Vector3.Distance(transform.position, Waypoint2.position) < 5) {
				currentWaypoint = 3;
			}
		}

        if (currentWaypoint == 3) {
			waypointRotation = Quaternion.LookRotation(Waypoint3.position - transform.position);
			if (Vector3.Distance(transform.position, Waypoint3.position) < 5) {
				currentWaypoint = 4;
			}
		}

        if (currentWaypoint == 4) {
			waypointRotation = Quaternion.LookRotation(Waypoint4.position - transform.position);
			if (Vector3.Distance(transform.position, Waypoint4.position) < 5) {
				currentWaypoint = 1;
			}
		}
        // Slerp with t = deltaTime covers a small share of the remaining angle per step, for
        // example 2% at a 0.02 s step. The ship then pushes forward along its new heading.
        transform.rotation = Quaternion.Slerp(transform.rotation, waypointRotation, Time.deltaTime);
        rigidbody.AddRelativeForce(Vector3.forward * 2);
    }

    public virtual IEnumerator AttackPlayer()
    {
        float playerDist = Vector3.Distance(transform.position, player.transform.position);
        // Beyond 10 units the ship turns toward the player and thrusts. Under 10 it veers off its
        // heading. At exactly 10 it does neither.
        if (playerDist > 10) {
            var targetRotation = Quaternion.LookRotation(player.transform.position - transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
            rigidbody.AddRelativeForce(Vector3.forward * 2);
        }
        if (playerDist < 10) {
            // Adds 20 degrees to the heading. SmoothStep with t = deltaTime moves only a tiny
            // fraction of the way each step.
            var strafeRotation = transform.eulerAngles.y + 20;
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, Mathf.SmoothStep(transform.eulerAngles.y, strafeRotation, Time.deltaTime), transform.eulerAngles.z);
            rigidbody.AddRelativeForce(Vector3.forward * 2);
        }
        RaycastHit hit = new RaycastHit();
        Debug.DrawRay(transform.position, transform.right * 11, Color.green);
        // A Player-tagged hit within 14 units on the right, with no reload pending, fires cannons
        // 4, 5 and 6. Each ball is placed one unit ahead of its muzzle.
        if (Physics.Raycast(transform.position, transform.right, out hit, 14)) {
            if (hit.collider.gameObject.tag == "Player" && !reloading) {
                audio.Play();
                Instantiate(this.CannonBall, SideCannon5.position + SideCannon5.forward, SideCannon5.rotation);
                Instantiate(this.CannonBall, SideCannon4.position + SideCannon4.forward, SideCannon4.rotation);
                Instantiate(this.CannonBall, SideCannon6.position + SideCannon6.forward, SideCannon6.rotation);
                reloading = true;
                // reloading is set before this yield, so this coroutine's left-side check and
                // every other running coroutine see true until the second ends.
                yield return new WaitForSeconds(1);
                reloading = false;
            }
        }
        Debug.DrawRay(transform.position, -transform.right * 11, Color.green);
        // The left broadside fires cannons 1, 2 and 3 under the same rule.
        if (Physics.Raycast(transform.position, -transform.right, out hit, 14)) {
            if (hit.collider.gameObject.tag == "Player" && !reloading) {
                audio.Play();
                Instantiate(this.CannonBall, SideCannon1.position + SideCannon1.forward, SideCannon1.rotation);
                Instantiate(this.CannonBall, SideCannon2.position + SideCannon2.forward, SideCannon2.rotation);
                Instantiate(this.CannonBall, SideCannon3.position + SideCannon3.forward, SideCannon3.rotation);
                reloading = true;
                yield return new WaitForSeconds(1);
                reloading = false;
            }
        }
    }
}
