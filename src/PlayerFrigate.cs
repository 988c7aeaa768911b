/*
 * Gives the player a physics-driven ship steered by a camera-relative floating joystick and armed
 * with forward, left and right batteries. Start binds the joystick, camera pivot and fire buttons
 * by object name. FixedUpdate then runs one branch per step: it either copies AnimationTarget's
 * pose, or it handles turning, thrust, firing, hull hits and death. Each battery's coroutine
 * deducts Ammo up front and keeps its flag set until a one-second reload ends. Pickups met in
 * OnTriggerEnter add to Health, Ammo or Coins.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class PlayerFrigate : MonoBehaviour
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
		// Runs once; it replaces any inspector links, and each named object must be present or the
		// lookup fails.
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
			// Input and damage are ignored while Animate is on, so Health cannot reach zero during
			// this phase.
			rigidbody.isKinematic = true;
			transform.position = AnimationTarget.position;
			transform.rotation = AnimationTarget.rotation;
		}
		else
		{
			rigidbody.isKinematic = false;
			// Stick x/y is mapped to x/z in the camera pivot's space and flattened so the ship
			// never pitches toward the camera.
			Vector3 move = cameraTransform.TransformDirection(new Vector3(moveJoystick.position.x,0,moveJoystick.position.y));
			move.y = 0;
			move.Normalize();
			float distance = Vector2.Distance(new Vector2(0,0),moveJoystick.position);
			if(distance > 0 && moveJoystick.enabled)
			{
				Quaternion wantedDirection = Quaternion.LookRotation(move);
				// Each step blends Time.deltaTime × turningSpeed of the way to the heading, so the
				// turn eases in. At a 0.02 s step with turningSpeed 1, that is 0.02 of the
				// remaining angle.
				transform.rotation = Quaternion.Slerp(transform.rotation,wantedDirection,Time.deltaTime * turningSpeed);
			}
			// Small deflections up to 0.4 only turn the ship. Stronger ones add force along the
			// ship's forward, equal to deflection times speed.
			if(distance > 0.4f && moveJoystick.enabled)
			rigidbody.AddRelativeForce(Vector3.forward * distance * speed);
			// Each battery has its own flag, so forward, left and right can all start in the same
			// step if Ammo allows.
			if(Forward.Hit && !Reloading && Ammo > 1)
			StartCoroutine(fireForward());
			if(Left.Hit && !Leftloading && Ammo > 5)
			StartCoroutine(fireLeft());
			if(Right.Hit && !Rightloading && Ammo > 5)
			StartCoroutine(fireRight());
			if(HullCollision.hit)
			{
				// Resetting hit right away means one flagged contact costs one Health. Another
				// contact must set it again.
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
		// Ammo drops by 3 before any ball spawns, even though the volley then takes two short
		// waits.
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
		// Matching relies on the "(Clone)" suffix that Unity gives instantiated objects.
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
