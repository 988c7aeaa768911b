/*
 * Drives an enemy ship from FixedUpdate. While health is above zero and the object tagged Player
 * is missing or more than 30 units away, it patrols four waypoints in a loop. Within 30 units it
 * starts an AttackPlayer coroutine every physics step; that coroutine steers, circles when close
 * and fires when a ray meets the player. At zero or less health it starts Die every step instead,
 * which sinks the hull, stops the wake and finally spawns Drop and destroys the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyShipDestroyer : MonoBehaviour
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
	public Transform SideCannon7;
	public Transform SideCannon8;
	
	public Transform FrontCannonA;
	public Transform FrontCannonB;
	
	/// <summary>
	/// Shared by all running AttackPlayer coroutines. It stays set for one second after a volley,
	/// so coroutines started in the meantime skip firing.
	/// </summary>
	public bool reloading;
	
	public int Health;
	
	public GameObject Drop;
	bool dropped; // Set by the first Die to end, so copies ending in the same frame drop nothing more
	
	public ParticleEmitter Wake;
	
	public void FixedUpdate()
	{
		if (!player)
        player = GameObject.FindWithTag("Player");
		
		float playerDist = 0;
		
		if (Health > 0)
		{
			if (player != null)
			playerDist = Vector3.Distance(transform.position, player.transform.position);
			// A distance of exactly 30 matches neither branch, so nothing happens that step. With
			// no player, playerDist stays 0 and the null test alone sends the ship to the
			// waypoints.
			if (playerDist > 30 || player == null)
			FollowWaypoints();
			else if (playerDist < 30)
			StartCoroutine(AttackPlayer());
		}
		else
		StartCoroutine(Die());
	}
	
	public IEnumerator Die()
	{
		// Each Die lowers Ship by 0.02 and adds 0.004 to the raw quaternion x and y components,
		// not to angles. With a 0.02 s fixed step, 50 coroutines a second sink it about 1 unit per
		// second until the first one to finish destroys the object.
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
		// These are separate ifs, not else-if. Reaching a waypoint lets the same call aim at the
		// next one straight away, and 4 wraps back to 1.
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
		
		rigidbody.AddRelativeForce(Vector3.forward * 3);
	}
	
	/// <summary>
	/// Everything before the first yield runs as soon as the coroutine starts, so steering happens
	/// every step. Only an instance that fires lives on through its one-second wait.
	/// </summary>
	public IEnumerator AttackPlayer() 
	{
		float playerDist;
		
		playerDist = Vector3.Distance(transform.position, player.transform.position);
		if (playerDist > 10)
		{
			Quaternion targetRotation = Quaternion.LookRotation(player.transform.position - transform.position); 
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
			
			rigidbody.AddRelativeForce(Vector3.forward * 4);
		}
		
		if (playerDist < 10)
		{
			// Aims 30 degrees to starboard, and SmoothStep by the time step moves only a small
			// fraction of that, giving a slow steady turn while circling close.
			float strafeRotation = transform.eulerAngles.y + 30;
			Vector3 rotation = transform.eulerAngles;
			rotation.y = Mathf.SmoothStep(transform.eulerAngles.y, strafeRotation, Time.deltaTime);
			transform.eulerAngles = rotation;
			
			rigidbody.AddRelativeForce(Vector3.forward * 4);
		}
		
		RaycastHit hit;
		Debug.DrawRay(transform.position, transform.forward * 11, Color.green);
		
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
			// After the wait, this same coroutine goes on to the side checks with fresh raycasts
			// from the ship's new pose, so a broadside can follow a bow volley at once.
			yield return new WaitForSeconds(1);
			reloading = false;
			}
			}
		}
		
		Debug.DrawRay(transform.position, transform.right * 11, Color.green);
		// Starboard hits fire SideCannon5 to 8 and port hits fire SideCannon1 to 4. Each ball
		// spawns one unit ahead along its cannon's forward axis.
		if (Physics.Raycast(transform.position, transform.right, out hit, 14))
		{
			if (hit.collider.gameObject.tag == "Player")
			{
			if (!reloading)
			{
			audio.Play();
			Instantiate(CannonBall, SideCannon5.position + SideCannon5.forward, SideCannon5.rotation);
			Instantiate(CannonBall, SideCannon6.position + SideCannon6.forward, SideCannon6.rotation);
			Instantiate(CannonBall, SideCannon7.position + SideCannon7.forward, SideCannon7.rotation);
			Instantiate(CannonBall, SideCannon8.position + SideCannon8.forward, SideCannon8.rotation);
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
			Instantiate(CannonBall, SideCannon4.position + SideCannon4.forward, SideCannon4.rotation);
			reloading = true;
			yield return new WaitForSeconds(1);
			reloading = false;
			}
			}
		}
	}
}
