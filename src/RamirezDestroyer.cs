/*
 * Drives an enemy ship that either flees along a fixed route or fights the Player-tagged object.
 * With escape set, each physics step steers it through four waypoints until it destroys itself at
 * the last one. Otherwise, while the player is within 30 units, each step starts a fresh
 * AttackPlayer coroutine that turns, thrusts and fires cannons when a ray finds the player.
 * Overlapping attack coroutines share the reloading flag, which spaces volleys about a second
 * apart.
 */
using UnityEngine;
using System.Collections;

public class RamirezDestroyer : MonoBehaviour {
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
	public Transform FrontCannonA;
	public Transform FrontCannonB;
	public bool reloading = false;
	public int Health;
	public GameObject Drop;
	public bool escape = false;
	// Use this for initialization
	IEnumerator  Start (){
		// Waits one frame before the lookup; FixedUpdate also retries while player is still null.
		yield return null;
	player = GameObject.FindWithTag("Player");
	}
	
	void  FixedUpdate (){
	if (player == null)
	player = GameObject.FindWithTag("Player");
	// dist stays 0 without a player, so the null test below keeps that from reading as in range.
	float dist = 0;
	if (player != null)
	dist = Vector3.Distance(transform.position, player.transform.position);
	// Escape takes priority: once it is set, the ship never attacks, whatever the distance.
	if(escape){
	FollowWaypoints();
	}
	else if(dist < 30 && player != null){
	// The coroutine's steering runs at once, so the ship turns and thrusts once per physics step.
	StartCoroutine(AttackPlayer());
	}
	}
	IEnumerator Die () {
	
	// Sinks and tilts the hull once rather than over time, then waits five seconds before leaving
	// a Drop.
	Vector3 shipPos = Ship.transform.position;
	shipPos.y -= 0.02f;
	Ship.transform.position = shipPos;
	Quaternion shipRot = Ship.transform.rotation;
	shipRot.x += .001f;
	Ship.transform.rotation = shipRot;
	shipRot = Ship.transform.rotation;
	shipRot.y += .001f;
	Ship.transform.rotation = shipRot;
	
		yield return new WaitForSeconds(5);
	
	Instantiate (Drop, transform.position, transform.rotation);
	Destroy(gameObject);
	
	}
	void FollowWaypoints () {
	// The checks are separate ifs, so reaching a waypoint lets the next block aim at the new
	// target in the same call.
	Quaternion wayrot = default(Quaternion);
	if (currentWaypoint == 1)
		{
		wayrot = Quaternion.LookRotation(Waypoint1.position - transform.position);
				if (Vector3.Distance(transform.position, Waypoint1.position)<5)
					currentWaypoint = 2;			}
	 if (currentWaypoint == 2)
		{
		wayrot = Quaternion.LookRotation(Waypoint2.position - transform.position);
				// Waypoint2 needs the ship within 2 units; the others accept 5.
				if (Vector3.Distance(transform.position, Waypoint2.position)<2)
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
		// At a fixed step of 0.02 seconds the factor is 0.04, closing about 4 percent of the
		// remaining turn per step.
		transform.rotation = Quaternion.Slerp(transform.rotation, wayrot, Time.deltaTime*2);
		rigidbody.AddRelativeForce(Vector3.forward*6);
	}
	IEnumerator AttackPlayer () {
	var playerDist = Vector3.Distance(transform.position, player.transform.position);
	// At exactly 10 units neither branch runs, so that step brings no turn or thrust.
	if(playerDist > 10){
	var targetRotation = Quaternion.LookRotation(player.transform.position - transform.position);
	transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
	rigidbody.AddRelativeForce(Vector3.forward*4);
	}	
	if (playerDist < 10){
	// Works on the heading, in degrees.
	var strafeRotation = transform.eulerAngles.y + 30;
	Vector3 strafe = transform.eulerAngles;
	// SmoothStep with a small t adds only a sliver of the 30: at t 0.02 the heading grows by about
	// 0.036 degrees.
	strafe.y = Mathf.SmoothStep(transform.eulerAngles.y, strafeRotation, Time.deltaTime);
	transform.eulerAngles = strafe;
	rigidbody.AddRelativeForce(Vector3.forward*4);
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
		 		 	// Coroutines started during this second see reloading true and skip firing;
		 		 	// this one then goes on to the side checks.
		 		 	yield return new WaitForSeconds(1);
		 		 	reloading = false;
		 		 	}
		 		 	
	Debug.DrawRay (transform.position, transform.right*11, Color.green);
			 if (Physics.Raycast(transform.position,transform.right, out hit, 14))
		 		 if(	hit.collider.gameObject.tag == "Player")
		 		 	if(reloading == false){
		 		 		audio.Play();
		 		 		Instantiate (CannonBall, SideCannon5.position + SideCannon5.forward, SideCannon5.rotation);
		 		 		Instantiate (CannonBall, SideCannon6.position + SideCannon6.forward, SideCannon6.rotation);
		 		 		Instantiate (CannonBall, SideCannon7.position + SideCannon7.forward, SideCannon7.rotation);
		 		 		Instantiate (CannonBall, SideCannon8.position + SideCannon8.forward, SideCannon8.rotation);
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
		 		 		Instantiate (CannonBall, SideCannon4.position + SideCannon4.forward, SideCannon4.rotation);
		 		 		reloading = true;
		 		 					 		 	yield return new WaitForSeconds(1);
		 		 	reloading = false;
		 		 	}
	} 
}
