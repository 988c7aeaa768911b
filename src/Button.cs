using UnityEngine;
using System;

/// <summary>
/// Hit is true only during a physics step where a touch began on this texture, so readers see it as
/// a one-step pulse.
/// </summary>
[Serializable]
public class Button : MonoBehaviour
{
	public bool Hit = false;
	
	public virtual void FixedUpdate() // Called every physics frame (Reliable use) unlike Update
	{
		if (Input.touchCount > 0) // Checks for any screen touch
		{
			foreach (Touch touch in Input.touches) // Checks all screen touches
			{
				// Hit is re-evaluated for each touch in the list each step, until one began on the button.
				if (touch.phase == TouchPhase.Began && (guiTexture.HitTest(touch.position))) // If user touches the button
				{
					Hit = true;
					break;
				}
				else
				{
					Hit = false;
				}
			}
		}
		else
		{
			Hit = false;
		}
	}
}
