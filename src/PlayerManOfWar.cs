/*
 * Controls a player ship using physics, on-screen joystick input and three cannon buttons. Start
 * finds those controls and the camera pivot by name. FixedUpdate then either snaps the ship to
 * AnimationTarget, or it turns, pushes, fires, counts hull hits and checks for death. Firing
 * coroutines spend Ammo, spawn cannonballs and hold a per-battery reload flag for a second.
 * OnTriggerEnter turns pickups into Health, Ammo or Coins. On death, Sinker is spawned in the
 * ship's place, PlayerSave receives Load, and the ship is destroyed.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class PlayerManOfWar : MonoBehaviour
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
		// Replaces inspector links at start; a missing named object leaves Find returning null and
		// the lookup fails.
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
			// Setting the body kinematic stops gravity and forces from pulling the ship off the
			// animated pose.
			rigidbody.isKinematic = true;
			transform.position = AnimationTarget.position;
			transform.rotation = AnimationTarget.rotation;
		}
		else
		{
			rigidbody.isKinematic = false;
			// The heading comes from the stick as seen by the camera pivot, with the vertical part
			// dropped so only a horizontal direction stays.
			Vector3 move = cameraTransform.TransformDirection(new Vector3(moveJoystick.position.x,0,moveJoystick.position.y));
			move.y = 0;
			move.Normalize();
			float distance = Vector2.Distance(new Vector2(0,0),moveJoystick.position);
			if(distance > 0 && moveJoystick.enabled)
			{
				Quaternion wantedDirection = Quaternion.LookRotation(move);
				// The turn uses the step time times turningSpeed as the blend fraction.
				transform.rotation = Quaternion.Slerp(transform.rotation,wantedDirection,Time.deltaTime * turningSpeed);
			}
			// Thrust needs deflection above 0.4 and acts along the ship's current forward. For
			// example, deflection 0.6 at speed 5 gives a force of 3.
			if(distance > 0.4f && moveJoystick.enabled)
			rigidbody.AddRelativeForce(Vector3.forward * distance * speed);
			// Thresholds sit above each cost: forward spends 2 with more than 1 required, and
			// sides spend 3 with more than 5 required.
			if(Forward.Hit && !Reloading && Ammo > 1)
			StartCoroutine(fireForward());
			if(Left.Hit && !Leftloading && Ammo > 5)
			StartCoroutine(fireLeft());
			if(Right.Hit && !Rightloading && Ammo > 5)
			StartCoroutine(fireRight());
			// The flag is cleared after one Health is taken, so each reported hit counts once.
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
		// Sinker appears at the ship's last pose. Load is sent to PlayerSave before the ship is
		// destroyed.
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
		// The left battery fires cannons 1, 3 and 2 in turn, each ball placed one unit out along
		// its cannon's forward.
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
		// Pickup names include the "(Clone)" suffix of spawned objects. A Chest adds 100 Coins,
		// ten times a Coins pickup.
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
