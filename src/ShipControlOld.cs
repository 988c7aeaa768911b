/*
 * An alternative ship controller that handles its own cannons, ammo, coins and health. Steering
 * works as in ShipControl. Each fire button starts a coroutine that spawns CannonBall copies at
 * cannon transforms and keeps that side's loading flag set for a second. Health drops by one on
 * each step that HullCollision reports a hit, and the report is cleared once counted. Die spawns
 * Sinker at the ship's position and rotation, sends Load to PlayerSave, and destroys the ship.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShipControlOld : MonoBehaviour 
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
	public bool Reloading;
	public bool Leftloading;
	public bool Rightloading;
	public int Health;
	public HullCollision HullCollision;
	public GameObject Sinker;
	public bool Dying; // Set by Die, so a frame of several physics steps sinks the ship once
	public int Ammo;
	public int Coins;
	
	public bool Animate;
	public Transform AnimationTarget;
	
	void Start()
	{
		moveJoystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
		cameraTransform = GameObject.Find("CameraPivot").transform;
		Forward = GameObject.Find("FireForward").GetComponent<Button>();
		Right = GameObject.Find("FireRight").GetComponent<Button>();
		Left = GameObject.Find("FireLeft").GetComponent<Button>();
	}
	
	void FixedUpdate()
	{
		bool hit = true;
		
		if(this.Animate)
		{
			rigidbody.isKinematic = true;
			
			transform.position = this.AnimationTarget.position;
			transform.rotation = this.AnimationTarget.rotation;
		}
		
		else
		{
			// Unlike ShipControl, the body here is always non-kinematic when not animating.
			rigidbody.isKinematic = false;
			
			Vector3 dir = cameraTransform.TransformDirection(new Vector3(moveJoystick.position.x, 0, moveJoystick.position.y));

			dir.y = 0f;
			dir.Normalize();
			
			float len = Vector2.Distance(new Vector2(0, 0), moveJoystick.position);
			
			if(len > 0 && moveJoystick.enabled == true)
			{	
				var targetRotation = Quaternion.LookRotation(dir);
				transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * turningSpeed);
			}

			if(len > 0.4f && moveJoystick.enabled == true)
				rigidbody.AddRelativeForce(Vector3.forward * len * this.speed);
			
			// The forward volley costs 2 and needs more than 1 ammo. Each side volley costs 3 but
			// needs more than 5, so with exactly 5 ammo only the forward volley can fire.
			if(Forward.Hit && !this.Reloading && Ammo>1)
				StartCoroutine(fireForward());
			if(Left.Hit && !this.Leftloading && Ammo>5)
				StartCoroutine(fireLeft());
			if(Right.Hit && !this.Rightloading && Ammo>5)
				StartCoroutine(fireRight());
			
			// Each step with a reported hit costs 1 health. Clearing the flag makes one report
			// count only once.
			if(this.HullCollision.hit == hit)
			{
				Health--;
				this.HullCollision.hit = false;
			}
			// Destroy takes effect at frame end, so Dying keeps the later physics steps of the
			// same frame from running Die again.
			if(this.Health < 1 && !Dying)
				Die();
		}
	}
	
	public void Die()
	{
		Dying = true;
		// The Sinker copy takes the ship's place at its exact position and rotation.
		Instantiate(this.Sinker, transform.position, transform.rotation);
		GameObject.Find("PlayerSave").SendMessage("Load");
		Destroy(this.gameObject);
	}
	
	public IEnumerator fireForward()
	{
		// audio is the attached AudioSource, played once per volley.
		audio.Play();
		// Reloading stays true for 1 second, so FixedUpdate cannot start another forward volley
		// during that time.
		this.Ammo = this.Ammo - 2;
		Instantiate(this.CannonBall, this.ForwardCannonA.position + this.ForwardCannonA.forward, this.ForwardCannonA.rotation);
		Instantiate(this.CannonBall, this.ForwardCannonB.position + this.ForwardCannonB.forward, this.ForwardCannonB.rotation);
		this.Reloading = true;
		yield return new WaitForSeconds(1f);
		this.Reloading = false;
	}
	
	public IEnumerator fireRight()
	{
		audio.Play();
		Ammo = Ammo-3;
		// The 0.01-second waits stagger the three balls in the order 5, 4, 6. Rightloading is set
		// before the first shot, so a second tap during the stagger is ignored.
		Rightloading = true;
		Instantiate(this.CannonBall, this.SideCannon5.position + this.SideCannon5.forward, this.SideCannon5.rotation);		
		yield return new WaitForSeconds(.01f);
		Instantiate(this.CannonBall, this.SideCannon4.position + this.SideCannon4.forward, this.SideCannon4.rotation);
		yield return new WaitForSeconds(.01f);
		Instantiate(this.CannonBall, this.SideCannon6.position + this.SideCannon6.forward, this.SideCannon6.rotation);
		yield return new WaitForSeconds(1f);
		Rightloading = false;
	}
	
	public IEnumerator fireLeft()
	{
		audio.Play();
		Ammo = Ammo-3;
		// The left side fires in the order 1, 3, 2, with the same stagger and a 1-second lockout.
		Leftloading = true;
		Instantiate(this.CannonBall, this.SideCannon1.position + this.SideCannon1.forward, this.SideCannon1.rotation);
		yield return new WaitForSeconds(.01f);
		Instantiate(this.CannonBall, this.SideCannon3.position + this.SideCannon3.forward, this.SideCannon3.rotation);
		yield return new WaitForSeconds(.01f);
		Instantiate(this.CannonBall, this.SideCannon2.position + this.SideCannon2.forward, this.SideCannon2.rotation);
		yield return new WaitForSeconds(1f);
		Leftloading = false;
		
	}
	
	/// <summary>
	/// Names ending in "(Clone)" match objects created by Instantiate, which appends that suffix.
	/// Health and ammo have no caps here.
	/// </summary>
	public void OnTriggerEnter(Collider theCollision)
	{
		if(theCollision.gameObject.name == "Health(Clone)")
			Health = Health + 5;
		
		if(theCollision.gameObject.name == "Ammo(Clone)")
			Ammo = Ammo + 10;
		
		if(theCollision.gameObject.name == "Coins(Clone)")
			Coins = Coins + 10;
		
		if(theCollision.gameObject.name == "Chest(Clone)")
			Coins = Coins + 100;
	}
}
