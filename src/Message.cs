using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class Message : MonoBehaviour
{
	public GUITexture Button; // The okay button
	public bool Okay = false;
	
	public virtual void Update() // Called every frame, as the touches are
	{

		// Touches are ignored while the button is disabled, so a hidden dialog cannot be
		// confirmed.
		if (Button.enabled && Input.touchCount > 0) // If the button is acvtive and there is any screen touch
		{
			foreach (Touch touch in Input.touches) // For all screen touches
			{
				if (touch.phase == TouchPhase.Began && (Button.HitTest(touch.position))) // If user touches the button
				{
					StartCoroutine(Hit()); // Click the button
				}
			}	
		}			
	}
	
	public virtual IEnumerator Hit() // Called when the button is pressed
	{
		Okay = true; // Set button to hit
		// Okay stays true for one frame.
		yield return null;
		Okay = false; // Set button to off
		Close(); // Close the menu
	}
	
	public virtual void Open() // Called from another script
	{
		animation.Play("MessageOpen"); // Opens the Message
	}
	
	public virtual void Close() // Called from another script
	{
		animation.Play("MessageClose"); // Closes the Message
	}
}
