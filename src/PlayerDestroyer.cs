/*
 * Moves and fights a player ship through the physics engine from a floating joystick and three
 * fire buttons found by name in Start. On every fixed step, the ship either follows
 * AnimationTarget kinematically, or it turns toward the stick, thrusts and fires. It also takes
 * hull damage in that second case. Forward and side volleys are coroutines that subtract Ammo and
 * block their own battery for one second. Trigger contacts with pickups add Health, Ammo or Coins.
 * Die runs once when Health falls below 1.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class PlayerDestroyer : MonoBehaviour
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
		// Any inspector-assigned values are replaced here, so the scene must contain objects with
		// these exact names.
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
			// Kinematic mode lets the pose be copied straight from AnimationTarget without physics
			// fighting it.
			rigidbody.isKinematic = true;
			transform.position = AnimationTarget.position;
			transform.rotation = AnimationTarget.rotation;
		}
		else
		{
			rigidbody.isKinematic = false;
			// The stick is read as a camera-relative direction, and the vertical part is removed
			// before normalizing.
			Vector3 move = cameraTransform.TransformDirection(new Vector3(moveJoystick.position.x,0,moveJoystick.position.y));
			move.y = 0;
			move.Normalize();
			// Distance is the stick's deflection from centre. Any deflection turns the ship, and
			// also a zero check keeps LookRotation from getting a zero vector.
			float distance = Vector2.Distance(new Vector2(0,0),moveJoystick.position);
			if(distance > 0 && moveJoystick.enabled)
			{
				Quaternion wantedDirection = Quaternion.LookRotation(move);
				// This eases rather than snaps. The fraction is the step time times turningSpeed,
				// for example 0.02, so larger fixed steps turn faster.
				transform.rotation = Quaternion.Slerp(transform.rotation,wantedDirection,Time.deltaTime * turningSpeed);
			}
			// Below 0.4 deflection the ship only turns in place. Above it, force equals deflection
			// times speed, for example 0.8 × 5 = 4.
			if(distance > 0.4f && moveJoystick.enabled)
			rigidbody.AddRelativeForce(Vector3.forward * distance * speed);
			// Ammo is checked against thresholds above each cost. With 6 Ammo, a side volley
			// leaves 3, which still allows a forward shot but not another broadside.
			if(Forward.Hit && !Reloading && Ammo > 1)
			StartCoroutine(fireForward());
			if(Left.Hit && !Leftloading && Ammo > 5)
			StartCoroutine(fireLeft());
			if(Right.Hit && !Rightloading && Ammo > 5)
			StartCoroutine(fireRight());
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
		Ammo -= 3;
		Rightloading = true;
		// The right battery fires cannons 5, 4 and 6 about 0.01 s apart. Each ball spawns one unit
		// ahead of its cannon along that cannon's forward.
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
		// Health gives 5, Ammo 10, Coins 10 and a Chest 100 Coins.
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
