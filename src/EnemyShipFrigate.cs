/*
 * Controls an enemy ship each physics step. While it has health and is not under a Goto order, it
 * patrols four waypoints, or attacks when the Player-tagged object is within 30 units. In an
 * attack it closes in, circles inside 10 units, and fires three-gun broadsides or a two-gun bow
 * volley when a 14-unit ray hits the player. The Going flag, held by the Goto coroutine, suspends
 * patrol and attack until the ship comes within 3 units of GoLocation. At zero or less health it
 * starts Die every step to sink, stop the wake, spawn Drop and destroy itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyShipFrigate : MonoBehaviour
{
	public GameObject player;
	
	public Transform Waypoint1;
	public Transform Waypoint2;
	public Transform Waypoint3;
	public Transform Waypoint4;
	
	public int currentWaypoint;
	
	//Ship Things//
	public GameObject Ship;
	public Rigidbody CannonBall;
	
	public Transform SideCannon1;
	public Transform SideCannon2;
	public Transform SideCannon3;
	public Transform SideCannon4;
	public Transform SideCannon5;
	public Transform SideCannon6;
	
	public Transform FrontCannonA;
	public Transform FrontCannonB;
	
	public bool reloading;
	
	/// <summary>
	/// Set true for the whole run of Goto. While set, FixedUpdate neither patrols nor attacks, but
	/// still starts Die once health runs out.
	/// </summary>
	public bool Going;
	public Transform GoLocation;
	
	public ParticleEmitter Wake;
	
	public int Health;
	
	public GameObject Drop;
	bool dropped; // Set by the first Die to end, so copies ending in the same frame drop nothing more
	
	public void FixedUpdate()
	{
		if (!player)
		player = GameObject.FindWithTag("Player");
		
		float playerDist = 0;
		
		if (Health > 0)
		{
			if (player != null)
			playerDist = Vector3.Distance(transform.position, player.transform.position);
			if (!Going)
			{
			// A distance of exactly 30 matches neither branch. With no player found, playerDist
			// stays 0 and the null test picks the waypoints.
			if (playerDist > 30 || player == null)
			FollowWaypoints();
			else if (playerDist < 30)
			StartCoroutine(AttackPlayer());
			}
		}
		else
		StartCoroutine(Die());
	}
	
	public IEnumerator Die()
	{
		Vector3 shipPosition = Ship.transform.position;
		shipPosition.y = Ship.transform.position.y - 0.02f;
		Ship.transform.position = shipPosition;
		Quaternion shipRotation = Ship.transform.rotation;
		shipRotation.x = Ship.transform.rotation.x + 0.004f;
		Ship.transform.rotation = shipRotation;
		shipRotation = Ship.transform.rotation;
		shipRotation.y = Ship.transform.rotation.y + 0.004f;
		Ship.transform.rotation = shipRotation;
		
		yield return new WaitForSeconds(1.4f);
		
		Wake.emit = false;
		
		yield return new WaitForSeconds(2.6f);
		
		if (!dropped) Instantiate(Drop, transform.position, transform.rotation);
		dropped = true;
		Destroy(gameObject);
	}
	
	public void FollowWaypoints()
	{
		Quaternion targetRotation = default(Quaternion);
		// If currentWaypoint is outside 1 to 4, no branch runs: targetRotation keeps its default
		// and the index never advances.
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
		// In FixedUpdate, Time.deltaTime returns the fixed step. With 0.02 s, each call turns
		// about 2 percent of the remaining angle toward the waypoint.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);
		
		rigidbody.AddRelativeForce(Vector3.forward * 3);
	}
	
	public IEnumerator AttackPlayer() 
	{
		float playerDist;
		
		playerDist = Vector3.Distance(transform.position, player.transform.position);
		if (playerDist > 10)
		{
			Quaternion targetRotation = Quaternion.LookRotation(player.transform.position - transform.position); 
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
			
			rigidbody.AddRelativeForce(Vector3.forward * 3);
		}
		
		if (playerDist < 10)
		{
			// SmoothStep with t = 0.02 gives 0.02² × (3 − 2 × 0.02) ≈ 0.00118. So the heading
			// moves about 0.024 of the 20 degrees each step, roughly 1.2 degrees a second.
			float strafeRotation = transform.eulerAngles.y + 20;
			Vector3 rotation = transform.eulerAngles;
			rotation.y = Mathf.SmoothStep(transform.eulerAngles.y, strafeRotation, Time.deltaTime);
			transform.eulerAngles = rotation;
			
			rigidbody.AddRelativeForce(Vector3.forward * 3);
		}
		
		RaycastHit hit;
		Debug.DrawRay(transform.position, transform.forward * 11, Color.green);
		
		// Exactly 10 units matched neither branch above. Firing still depends only on these rays
		// and on the shared reloading flag.
		if (Physics.Raycast(transform.position, transform.forward, out hit, 14))
		{
			if (hit.collider.gameObject.tag == "Player")
			{
			if (!reloading)
			{
			audio.Play();
			Instantiate(CannonBall, FrontCannonA.position + FrontCannonA.forward, FrontCannonA.rotation);
			Instantiate(CannonBall, FrontCannonB.position + FrontCannonB.forward, FrontCannonB.rotation);
			reloading = true;
			yield return new WaitForSeconds(1);
			reloading = false;
			}
			}
		}
		
		Debug.DrawRay(transform.position, transform.right * 11, Color.green);
		if (Physics.Raycast(transform.position, transform.right, out hit, 14))
		{
			if (hit.collider.gameObject.tag == "Player")
			{
			if (!reloading)
			{
			audio.Play();
			// Starboard hits fire SideCannon4 to 6 and port hits fire SideCannon1 to 3. Each ball
			// spawns one unit along its cannon's forward axis.
			Instantiate(CannonBall, SideCannon5.position + SideCannon5.forward, SideCannon5.rotation);
			Instantiate(CannonBall, SideCannon4.position + SideCannon4.forward, SideCannon4.rotation);
			Instantiate(CannonBall, SideCannon6.position + SideCannon6.forward, SideCannon6.rotation);
			reloading = true;
			yield return new WaitForSeconds(1);
			reloading = false;
			}
			}
		}
		
		Debug.DrawRay(transform.position, -transform.right * 11, Color.green);
		if (Physics.Raycast(transform.position, -transform.right, out hit, 14))
		{
			if (hit.collider.gameObject.tag == "Player")
			{
			if (!reloading)
			{
			audio.Play();
			Instantiate(CannonBall, SideCannon1.position + SideCannon1.forward, SideCannon1.rotation);
			Instantiate(CannonBall, SideCannon2.position + SideCannon2.forward, SideCannon2.rotation);
			Instantiate(CannonBall, SideCannon3.position + SideCannon3.forward, SideCannon3.rotation);
			reloading = true;
			yield return new WaitForSeconds(1);
			reloading = false;
			}
			}
		}
	}
	
	/// <summary>
	/// Started as a coroutine, it pushes with force 5 toward GoLocation once per physics step,
	/// turning about Time.deltaTime of the remaining angle each time. It clears Going when within 3
	/// units. If GoLocation is already that close, Going is set and cleared in the same call.
	/// </summary>
	public IEnumerator Goto() 
	{
		Going = true;
		while (Vector3.Distance(transform.position, GoLocation.position) > 3)
		{
			// The sound restarts every step while the loop runs.
			audio.Play();
			Quaternion targetRotation = Quaternion.LookRotation(GoLocation.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);
			rigidbody.AddRelativeForce(Vector3.forward * 5);
			yield return new WaitForFixedUpdate();
		}
		
		Going = false;
	}
}
