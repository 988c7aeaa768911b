/*
 * Drives a player ship each physics step from an on-screen joystick and three fire buttons. Start
 * finds the joystick, camera pivot and buttons by scene name. FixedUpdate then does one of two
 * things: it pins the ship to AnimationTarget, or it steers, thrusts, fires and applies hull
 * damage. Each volley runs as a coroutine that spends Ammo and holds that battery's loading flag
 * for about a second. Pickups entering the trigger raise Health, Ammo or Coins. When Health drops
 * below 1, Die spawns Sinker, sends Load to PlayerSave and destroys the ship.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class PlayerCruiser : MonoBehaviour
{
	public FloatingJoystick moveJoystick;
	public Transform cameraTransform;
	public float speed = 5f;
	public float turningSpeed = 1f;
	public Button Forward;
	public Button Left;
	public Button Right;
	public Rigidbody CannonBall;
	public Transform ForwardCannonA;
	public Transform ForwardCannonB;
	public Transform SideCannon1;
	public Transform SideCannon2;
	public Transform SideCannon3;
	public Transform SideCannon4;
	public Transform SideCannon5;
	public Transform SideCannon6;
	public bool Reloading = false;
	public bool Leftloading = false;
	public bool Rightloading = false;
	public int Health = 0;
	public HullCollision HullCollision;
	public GameObject Sinker;
	public bool Dying; // Set by Die, so a frame of several physics steps sinks the ship once
	public int Ammo = 0;
	public int Coins = 0;
	public bool Animate = false;
	public Transform AnimationTarget;
	public void Start()
	{
		// These lookups overwrite any references set in the inspector. Each named object must
		// exist in the scene, because Find returns null otherwise.
		moveJoystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
		cameraTransform = GameObject.Find("CameraPivot").GetComponent<Transform>();
		Forward = GameObject.Find("FireForward").GetComponent<Button>();
		Right = GameObject.Find("FireRight").GetComponent<Button>();
		Left = GameObject.Find("FireLeft").GetComponent<Button>();
	}
	public void FixedUpdate()
	{
		if(Animate)
		{
			// While animating, the body is kinematic so forces do not move it. Input, firing and
			// hull damage are all skipped in this branch.
			rigidbody.isKinematic = true;
			transform.position = AnimationTarget.position;
			transform.rotation = AnimationTarget.rotation;
		}
		else
		{
			rigidbody.isKinematic = false;
			// Joystick x and y become world x and z as seen from the camera pivot. Flattening and
			// normalizing leave a horizontal heading only.
			Vector3 move = cameraTransform.TransformDirection(new Vector3(moveJoystick.position.x,0,moveJoystick.position.y));
			move.y = 0;
			move.Normalize();
			float distance = Vector2.Distance(new Vector2(0,0),moveJoystick.position);
			if(distance > 0 && moveJoystick.enabled)
			{
				Quaternion wantedDirection = Quaternion.LookRotation(move);
				// Using the step time as the blend fraction turns only part of the way each step.
				// At a 0.02 s fixed step and turningSpeed 1 that is 2% of the remaining angle.
				transform.rotation = Quaternion.Slerp(transform.rotation,wantedDirection,Time.deltaTime * turningSpeed);
			}
			// Thrust pushes along the ship's own forward, not along the stick, and scales with
			// deflection. For example, a stick at (0.3, 0.4) gives 0.5, so the force is 2.5 at
			// speed 5.
			if(distance > 0.4f && moveJoystick.enabled)
			rigidbody.AddRelativeForce(Vector3.forward * distance * speed);
			// Forward fire spends 2 and needs more than 1 Ammo. The side broadsides spend 3 and
			// need more than 5.
			if(Forward.Hit && !Reloading && Ammo > 1)
			StartCoroutine(fireForward());
			if(Left.Hit && !Leftloading && Ammo > 5)
			StartCoroutine(fireLeft());
			if(Right.Hit && !Rightloading && Ammo > 5)
			StartCoroutine(fireRight());
			// Clearing hit after counting it makes each flagged hit cost one point of Health.
			if(HullCollision.hit)
			{
				Health --;
				HullCollision.hit = false;
			}
			if(Health < 1 && !Dying)
			Die();
		}
	}
	public void Die()
	{
		Dying = true;
		Instantiate(Sinker,transform.position,transform.rotation);
		GameObject.Find("PlayerSave").SendMessage("Load");
		Destroy(gameObject);
	}
	public IEnumerator fireForward()
	{
		audio.Play();
		Ammo -= 2;
		Instantiate(CannonBall,ForwardCannonA.position + ForwardCannonA.forward,ForwardCannonA.rotation);
		Instantiate(CannonBall,ForwardCannonB.position + ForwardCannonB.forward,ForwardCannonB.rotation);
		Reloading = true;
		yield return new WaitForSeconds(1);
		Reloading = false;
	}
	public IEnumerator fireRight()
	{
		audio.Play();
		// The flag is set before the first yield, so the next step already sees this side as
		// loading.
		Ammo -= 3;
		Rightloading = true;
		Instantiate(CannonBall,SideCannon5.position + SideCannon5.forward,SideCannon5.rotation);
		yield return new WaitForSeconds(0.01f);
		Instantiate(CannonBall,SideCannon4.position + SideCannon4.forward,SideCannon4.rotation);
		yield return new WaitForSeconds(0.01f);
		Instantiate(CannonBall,SideCannon6.position + SideCannon6.forward,SideCannon6.rotation);
		yield return new WaitForSeconds(1);
		Rightloading = false;
	}
	public IEnumerator fireLeft()
	{
		audio.Play();
		Ammo -= 3;
		Leftloading = true;
		Instantiate(CannonBall,SideCannon1.position + SideCannon1.forward,SideCannon1.rotation);
		yield return new WaitForSeconds(0.01f);
		Instantiate(CannonBall,SideCannon3.position + SideCannon3.forward,SideCannon3.rotation);
		yield return new WaitForSeconds(0.01f);
		Instantiate(CannonBall,SideCannon2.position + SideCannon2.forward,SideCannon2.rotation);
		yield return new WaitForSeconds(1);
		Leftloading = false;
	}
	public void OnTriggerEnter(Collider theCollision)
	{
		// Spawned pickups carry Unity's "(Clone)" suffix, so names are matched with it. The pickup
		// is not removed here.
		if(theCollision.gameObject.name == "Health(Clone)")
		Health += 5;
		if(theCollision.gameObject.name == "Ammo(Clone)")
		Ammo += 10;
		if(theCollision.gameObject.name == "Coins(Clone)")
		Coins += 10;
		if(theCollision.gameObject.name == "Chest(Clone)")
		Coins += 100;
	}
}
