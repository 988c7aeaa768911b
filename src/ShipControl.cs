/*
 * Drives the player ship on each physics step. Start finds the joystick, camera pivot, fire
 * buttons, shop and ticker by object name. When Animate is set, the body becomes kinematic and
 * snaps to AnimationTarget. Otherwise joystick input, turned into camera space, steers and pushes
 * the rigidbody. Fire buttons start Cannons coroutines, and health below 1 starts Die once. Die
 * sinks the ship, sends Load to PlayerSave, and destroys the ship. Touching pickup triggers adds
 * health, ammo or coins and posts a ticker message.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShipControl : MonoBehaviour 
{
	public FloatingJoystick moveJoystick;
	public Transform cameraTransform;
	public float speed = 5f;
	public float turningSpeed = 1f;
	public Button Forward;
	public Button Left;
	public Button Right;
	public Transform AnimationTarget;
	public bool Animate;
	
	public Cannons Cannons;
	
	public int Health;
	
	public Shop Store;
	public int MaxHealth;
	public int MaxAmmo;
	public Ticker MsgTicker;
	public bool Dying;
	
	void Start()
	{
		moveJoystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
		cameraTransform = GameObject.Find("CameraPivot").transform;
		Forward = GameObject.Find("FireForward").GetComponent<Button>();
		Right = GameObject.Find("FireRight").GetComponent<Button>();
		Left = GameObject.Find("FireLeft").GetComponent<Button>();
		Store = GameObject.Find("Shop").GetComponent<Shop>();
		MsgTicker = GameObject.Find("Ticker").GetComponent<Ticker>();
	}
	
	void FixedUpdate()
	{
		if(Animate)
		{
			rigidbody.isKinematic = true;
			
			transform.position = AnimationTarget.position;
			transform.rotation = AnimationTarget.rotation;
		}
		
		else
		{
			rigidbody.isKinematic = Dying; // Die keeps the body kinematic while it sinks the ship
			
			// Joystick x and y map to world x and z through the camera pivot. Zeroing y and
			// normalizing keeps camera pitch from tilting the heading and leaves only the
			// direction, since strength comes from len.
			Vector3 dir = cameraTransform.TransformDirection(new Vector3(moveJoystick.position.x, 0, moveJoystick.position.y));
			dir.y = 0f;
			dir.Normalize();
			
			// len is the joystick's magnitude. For example, a position of (0.3, 0.4) gives 0.5.
			// The ship then turns and, because 0.5 > 0.4, also pushes with force 2.5 at the
			// default speed. At or below 0.4 it only turns.
			float len = Vector2.Distance(new Vector2(0, 0), moveJoystick.position);
			
			if(len > 0 && moveJoystick.enabled == true)
			{
				var targetRotation = Quaternion.LookRotation(dir);
				// Using deltaTime times turningSpeed as the Slerp factor eases the heading a
				// fraction of the remaining angle each step.
				transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * turningSpeed);
			}
			
			if(len > 0.4f && moveJoystick.enabled == true)
				rigidbody.AddRelativeForce(Vector3.forward * len * speed);
			
			// Each direction checks a separate loading flag, so all three volleys can start on the
			// same step.
			if(Forward.Hit && !Cannons.Reloading && Cannons.Ammo>0)
				Cannons.StartCoroutine(Cannons.fireFront());
			if(Left.Hit && !Cannons.Leftloading && Cannons.Ammo>0)
				Cannons.StartCoroutine(Cannons.fireLeft());
			if(Right.Hit && !Cannons.Rightloading && Cannons.Ammo>0)
				Cannons.StartCoroutine(Cannons.fireRight());
			
			// Dying is set right after the coroutine starts, so later steps do not start a second
			// Die.
			if(Health < 1 && Dying == false)
			{
				StartCoroutine(Die());
				Dying = true;
			}
		}
	}
	
	public IEnumerator Die()
	{
		// Making the body kinematic without gravity lets the loop below move the transform
		// directly. Disabling the collider stops any further trigger pickups.
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		collider.enabled = false;
		moveJoystick.Disable();
		
		// Each fixed step lowers the ship by 0.02 units. From y = 0, reaching -3 takes about 150
		// steps.
		while(transform.position.y > -3)
		{
			Vector3 position = transform.position;
			position.y = transform.position.y - 0.02f;
			transform.position = position;
			Quaternion rotation = transform.rotation;
			// The small additions go to raw quaternion components, not angles, which gives a slow
			// tilt and roll as the ship sinks.
			rotation.x = transform.rotation.x + 0.001f;
			transform.rotation = rotation;
			rotation = transform.rotation;
			rotation.y = transform.rotation.y + 0.001f;
			transform.rotation = rotation;
			yield return new WaitForFixedUpdate();
			
		}
		GameObject.Find("PlayerSave").SendMessage("Load");
		// This re-enables the joystick component that the steering checks in FixedUpdate test.
		moveJoystick.enabled = true;
		Destroy(gameObject);
	}
	
	public void OnTriggerEnter(Collider theCollision)
	{
		if(theCollision.gameObject.name == "Health")
		{
			// Health is capped at MaxHealth; for example, 95 of 100 becomes 100. Coins from chests
			// have no cap.
			Health = Health + 10;
			if(Health > MaxHealth)
				Health = MaxHealth;
			
			MsgTicker.StartCoroutine(MsgTicker.Message("+ 10 Health",Color.red));
		}
		
		if(theCollision.gameObject.name == "Ammo")
		{
			Cannons.Ammo = Cannons.Ammo + 10;
			if(Cannons.Ammo > MaxAmmo)
				Cannons.Ammo = MaxAmmo;
			
			MsgTicker.StartCoroutine(MsgTicker.Message("+ 10 Cannon Balls",Color.white));
		}
		
		if(theCollision.gameObject.name == "Chest")
		{
			Store.Coins = Store.Coins + 100;
		
			MsgTicker.StartCoroutine(MsgTicker.Message("+ 100 Gold",Color.yellow));
		}
	}
}
