using UnityEngine;
using System;

[Serializable]
public class FloatingJoystick : MonoBehaviour
{
	public Vector2 position;
	public float offset;
	public Quaternion rotation;
	public GUITexture Wheel;
	public GUITexture Joy;
	
	public virtual void Update() // Called istantly every frame
	{
		if (Input.touchCount > 0) // If there is any screen touch
		{
			foreach (Touch touch in Input.touches) // For all screen touches
			{
				if (touch.phase == TouchPhase.Began) // If Player sarts a new touch location
				{
					// Only touches that begin in the left half and bottom 70% of the screen place
					// the wheel.
					if (!(touch.position.x / Screen.width >= 0.5f)) // On Left Hand Side
					{
						if (!(touch.position.y / Screen.height >= 0.7f)) // Within Joystick Area
						{
							Wheel.enabled = true; // Enables Wheel
							Joy.enabled = true; // Enables Joystick Nub

							var wheelInset = Wheel.pixelInset;
							// 111 is the offset from the wheel inset corner to its centre, so the
							// wheel centres on the finger.
							wheelInset.x = touch.position.x - 111; // Moves Wheel to touch Location
							wheelInset.y = touch.position.y - 111;
							Wheel.pixelInset = wheelInset;
						}
					}
				}
				
				if (!(touch.position.x / Screen.width >= 0.5f)) // On Left Hand Side
				{
					var joyInset = Joy.pixelInset;
					// The nub centre (inset + 32) stays within 80 px of the wheel centre: 111 - 80
					// = 31 and 111 + 80 = 191.
					joyInset.x = Mathf.Clamp(touch.position.x, Wheel.pixelInset.x + 31, Wheel.pixelInset.x + 191) - 32; // Moves the Joystick Nub to Touch Loaction
					joyInset.y = Mathf.Clamp(touch.position.y, Wheel.pixelInset.y + 31, Wheel.pixelInset.y + 191) - 32;
					Joy.pixelInset = joyInset;
	
					// Dividing by 80, the clamp radius, scales each axis to -1..1. For example, a
					// nub 40 px right of centre gives x = 0.5.
					position = (new Vector2(Joy.pixelInset.x + 32, Joy.pixelInset.y + 32) - // The direction the Player will move
						new Vector2(Wheel.pixelInset.x + 111, Wheel.pixelInset.y + 111)) / 80;
					rotation = Quaternion.LookRotation(new Vector3(Wheel.pixelInset.x + 111, 0, Wheel.pixelInset.y + 111) - // The direction the Player will move
						new Vector3(touch.position.x, 0, touch.position.y));// The direction the Player is facing
					offset = Vector2.Distance(new Vector2(Wheel.pixelInset.x + 111, Wheel.pixelInset.y + 111), // The intensity of the Joystick
						 new Vector2(Joy.pixelInset.x + 32, Joy.pixelInset.y + 32));
				}
			}
		}

		// Releasing all touches hides the joystick and zeroes position, so movement stops.
		if (Input.touchCount == 0) // No longer touching Joystick
		{
			Wheel.enabled = false; // Disable Wheel
			Joy.enabled = false; // Disable Joystick Nub
			position = new Vector2(0, 0); // Nullify all Joystick Commands
		}
	}
	
	public virtual void Disable() // Called from another script
	{
		Wheel.enabled = false; // Disable Wheel
		Joy.enabled = false; // Disable Joystic Nub
		this.enabled = false; // Disable this Script
	}
}
