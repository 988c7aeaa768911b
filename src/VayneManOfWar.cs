/*
 * Drives a large enemy ship that patrols a closed loop of four waypoints and turns to fight once
 * its Health falls to 45. Each physics step re-finds the Player-tagged object if needed and either
 * patrols or starts a fresh AttackPlayer coroutine. The attack closes in or veers aside, then
 * casts 16-unit rays ahead and to both sides. It fires the matching battery when a ray hits the
 * player. The shared reloading flag spaces volleys about a second apart across overlapping
 * coroutines.
 */
using UnityEngine;
using System.Collections;

public class VayneManOfWar : MonoBehaviour {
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
	public Transform SideCannon11;
	public Transform SideCannon12;
	public Transform FrontCannonA;
	public Transform FrontCannonB;
	public bool reloading = false;
	public ParticleEmitter Wake;
	public int Health;
	void  FixedUpdate (){
	if (player == null)
	player = GameObject.FindWithTag("Player");
	// dist stays 0 without a player, but a missing player always sends the ship down the patrol
	// branch.
	float dist = 0;
	if (player != null)
	dist = Vector3.Distance(transform.position, player.transform.position);
	// At 45 or less, with the player within 40, the ship attacks.
	if(Health > 45 || player == null){
	FollowWaypoints();
	}
	else if(dist < 40 && Health <= 45){
	// The coroutine's steering runs at once, so turning and thrust happen once per physics step.
	StartCoroutine(AttackPlayer());
	}
	}
	void FollowWaypoints () {
	Quaternion wayrot = default(Quaternion);
	// Separate ifs let a reached waypoint hand over in the same call; reaching Waypoint4 sets 1,
	// so the route repeats.
	if (currentWaypoint == 1)
		{
		wayrot = Quaternion.LookRotation(Waypoint1.position - transform.position);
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
					currentWaypoint = 1;			}
		// Turns by Time.deltaTime of the remaining angle per step, about 2 percent at a
		// 0.02-second step.
		transform.rotation = Quaternion.Slerp(transform.rotation, wayrot, Time.deltaTime);
		rigidbody.AddRelativeForce(Vector3.forward*5);
		}
	IEnumerator AttackPlayer () {
	var playerDist = Vector3.Distance(transform.position, player.transform.position);
	// At exactly 14 units neither branch runs, so that step has no turn or thrust.
	if(playerDist > 14){
	var targetRotation = Quaternion.LookRotation(player.transform.position - transform.position);
	transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
	rigidbody.AddRelativeForce(Vector3.forward*5);
	}	
	if(playerDist<14){
	var strafeRotation = transform.eulerAngles.y + 30;
	Vector3 strafe = transform.eulerAngles;
	// At t 0.02 this adds about 0.036 degrees of the 30 per step.
	strafe.y = Mathf.SmoothStep(transform.eulerAngles.y, strafeRotation, Time.deltaTime);
	transform.eulerAngles = strafe;
	rigidbody.AddRelativeForce(Vector3.forward*5);
	}
	RaycastHit hit;
	Debug.DrawRay (transform.position, transform.forward*16, Color.green);
			 if (Physics.Raycast(transform.position,transform.forward, out hit, 16))
		 		 if(	hit.collider.gameObject.tag == "Player")
		 		 	if(reloading == false){
		 		 		// Balls spawn one unit ahead of each muzzle, facing the muzzle's way.
		 		 		Instantiate (CannonBall, FrontCannonA.position + FrontCannonA.forward, FrontCannonA.rotation);
		 		 		Instantiate (CannonBall, FrontCannonB.position + FrontCannonB.forward, FrontCannonB.rotation);
		 		 	reloading = true;
		 		 	yield return new WaitForSeconds(1);
		 		 	reloading = false;
		 		 	}
		 		 	
	Debug.DrawRay (transform.position, transform.right*16, Color.green);
			 if (Physics.Raycast(transform.position,transform.right, out hit, 16))
		 		 if(	hit.collider.gameObject.tag == "Player")
		 		 	if(reloading == false){
		 		 		audio.Play();
		 		 		// The right battery is cannons 7 to 12; the left battery below is 1 to 6.
		 		 		Instantiate (CannonBall, SideCannon7.position + SideCannon7.forward, SideCannon7.rotation);
		 		 		Instantiate (CannonBall, SideCannon8.position + SideCannon8.forward, SideCannon8.rotation);
		 		 		Instantiate (CannonBall, SideCannon9.position + SideCannon9.forward, SideCannon9.rotation);
		 		 		Instantiate (CannonBall, SideCannon10.position + SideCannon10.forward, SideCannon10.rotation);
		 		 		Instantiate (CannonBall, SideCannon11.position + SideCannon11.forward, SideCannon11.rotation);
		 		 		Instantiate (CannonBall, SideCannon12.position + SideCannon12.forward, SideCannon12.rotation);
		 		 		reloading = true;
		 		 	// Later coroutines skip firing during this wait, since reloading stays true.
		 		 	yield return new WaitForSeconds(1);
		 		 	reloading = false;
		 		 	}
	Debug.DrawRay (transform.position, -transform.right*16, Color.green);
			 if (Physics.Raycast(transform.position,-transform.right, out hit, 16))
		 		 if(	hit.collider.gameObject.tag == "Player")
		 		 	if(reloading == false){
		 		 		audio.Play();
		 		 		Instantiate (CannonBall, SideCannon1.position + SideCannon1.forward, SideCannon1.rotation);
		 		 		Instantiate (CannonBall, SideCannon2.position + SideCannon2.forward, SideCannon2.rotation);
		 		 		Instantiate (CannonBall, SideCannon3.position + SideCannon3.forward, SideCannon3.rotation);
		 		 		Instantiate (CannonBall, SideCannon4.position + SideCannon4.forward, SideCannon4.rotation);
		 		 		Instantiate (CannonBall, SideCannon5.position + SideCannon5.forward, SideCannon5.rotation);
		 		 		Instantiate (CannonBall, SideCannon6.position + SideCannon6.forward, SideCannon6.rotation);
		 		 		reloading = true;
		 		 					 		 	yield return new WaitForSeconds(1);
		 		 	reloading = false;
		 		 	}
	} 
}
