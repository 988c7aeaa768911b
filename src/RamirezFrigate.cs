/*
 * Drives an enemy frigate that either flees along four waypoints or fights the Player-tagged
 * object. Each physics step re-finds the player if needed and follows the route when escape is
 * set, destroying itself at the last waypoint. Otherwise, while the player is within 60 units,
 * each step starts a fresh AttackPlayer coroutine. The attack turns and thrusts, then casts
 * 14-unit rays ahead and to each side and fires that side's cannons on a hit. The shared reloading
 * flag holds every later volley back for a second.
 */
using UnityEngine;
using System.Collections;

public class RamirezFrigate : MonoBehaviour {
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
	public Transform FrontCannonA;
	public Transform FrontCannonB;
	public bool reloading = false;
	public int Health;
	public GameObject Drop;
	public bool escape = false;
	// Use this for initialization
	IEnumerator  Start (){
		// Waits one frame before the lookup; FixedUpdate retries while player stays null.
		yield return null;
	player = GameObject.FindWithTag("Player");
	}
	
	void  FixedUpdate (){
	if (player == null)
	player = GameObject.FindWithTag("Player");
	// Without a player dist stays 0, and the null test below keeps that from counting as in range.
	float dist = 0;
	if (player != null)
	dist = Vector3.Distance(transform.position, player.transform.position);
	if(escape){
	FollowWaypoints();
	}
	else if(dist < 60 && player != null){
	StartCoroutine(AttackPlayer());
	}
	}
	void FollowWaypoints () {
	Quaternion wayrot = default(Quaternion);
	if (currentWaypoint == 1)
		{
		wayrot = Quaternion.LookRotation(Waypoint1.position - transform.position);
				// Separate ifs let a reached waypoint hand over in the same call, so the heading
				// already points at the next one.
				if (Vector3.Distance(transform.position, Waypoint1.position)<5)
					currentWaypoint = 2;			}
	 if (currentWaypoint == 2)
		{
		wayrot = Quaternion.LookRotation(Waypoint2.position - transform.position);
				if (Vector3.Distance(transform.position, Waypoint2.position)<5)
					currentWaypoint = 3;			}
	 if (currentWaypoint == 3)
		{
		wayrot = Quaternion.LookRotation(Waypoint3.position - transform.position);
				if (Vector3.Distance(transform.position, Waypoint3.position)<5)
					currentWaypoint = 4;			}
	 if (currentWaypoint == 4)
		{
		wayrot = Quaternion.LookRotation(Waypoint4.position - transform.position);
				if (Vector3.Distance(transform.position, Waypoint4.position)<5)
					Destroy(gameObject);			}
		// Turns by Time.deltaTime of the remaining angle per step, about 2 percent at a
		// 0.02-second step.
		transform.rotation = Quaternion.Slerp(transform.rotation, wayrot, Time.deltaTime);
		rigidbody.AddRelativeForce(Vector3.forward*5);
		}
	IEnumerator AttackPlayer () {
	var playerDist = Vector3.Distance(transform.position, player.transform.position);
	// At exactly 10 units neither branch runs, so that step has no turn or thrust.
	if(playerDist > 10){
	var targetRotation = Quaternion.LookRotation(player.transform.position - transform.position);
	transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
	rigidbody.AddRelativeForce(Vector3.forward*3);
	}	
	if(playerDist<10){
	// Turns aside by 20 degrees, less than the destroyer's 30.
	var strafeRotation = transform.eulerAngles.y + 20;
	Vector3 strafe = transform.eulerAngles;
	// With t 0.02, SmoothStep yields about 0.0012 of the 20 degrees, near 0.024 degrees per step.
	strafe.y = Mathf.SmoothStep(transform.eulerAngles.y, strafeRotation, Time.deltaTime);
	transform.eulerAngles = strafe;
	rigidbody.AddRelativeForce(Vector3.forward*3);
	}
	RaycastHit hit;
	Debug.DrawRay (transform.position, transform.forward*11, Color.green);
			 if (Physics.Raycast(transform.position,transform.forward, out hit, 14))
		 		 if(	hit.collider.gameObject.tag == "Player")
		 		 	if(reloading == false){
		 		 		audio.Play();
		 		 		Instantiate (CannonBall, FrontCannonA.position + FrontCannonA.forward, FrontCannonA.rotation);
		 		 		Instantiate (CannonBall, FrontCannonB.position + FrontCannonB.forward, FrontCannonB.rotation);
		 		 	reloading = true;
		 		 	// While this waits, coroutines started on later steps find reloading true and
		 		 	// skip firing.
		 		 	yield return new WaitForSeconds(1);
		 		 	reloading = false;
		 		 	}
		 		 	
	Debug.DrawRay (transform.position, transform.right*11, Color.green);
			 if (Physics.Raycast(transform.position,transform.right, out hit, 14))
		 		 if(	hit.collider.gameObject.tag == "Player")
		 		 	if(reloading == false){
		 		 		audio.Play();
		 		 		// The right side fires cannons 5, 4 and 6; the left side below fires 1, 2
		 		 		// and 3.
		 		 		Instantiate (CannonBall, SideCannon5.position + SideCannon5.forward, SideCannon5.rotation);
		 		 		Instantiate (CannonBall, SideCannon4.position + SideCannon4.forward, SideCannon4.rotation);
		 		 		Instantiate (CannonBall, SideCannon6.position + SideCannon6.forward, SideCannon6.rotation);
		 		 		reloading = true;
		 		 	yield return new WaitForSeconds(1);
		 		 	reloading = false;
		 		 	}
	Debug.DrawRay (transform.position, -transform.right*11, Color.green);
			 if (Physics.Raycast(transform.position,-transform.right, out hit, 14))
		 		 if(	hit.collider.gameObject.tag == "Player")
		 		 	if(reloading == false){
		 		 		audio.Play();
		 		 		Instantiate (CannonBall, SideCannon1.position + SideCannon1.forward, SideCannon1.rotation);
		 		 		Instantiate (CannonBall, SideCannon2.position + SideCannon2.forward, SideCannon2.rotation);
		 		 		Instantiate (CannonBall, SideCannon3.position + SideCannon3.forward, SideCannon3.rotation);
		 		 		reloading = true;
		 		 					 		 	yield return new WaitForSeconds(1);
		 		 	reloading = false;
		 		 	}
	} 
}
