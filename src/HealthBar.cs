using UnityEngine;
using System;

[Serializable]
public class HealthBar : MonoBehaviour
{
	public ShipControl player; // Stores Player Data
	
	public virtual void Update() // Called Every Frame
	{
		if (player == null) // If Player is not assigned
		{
			// Looks up the object tagged "Player" until a ShipControl is found.
			player = GameObject.FindWithTag("Player").GetComponent<ShipControl>(); // Assign Player From "Player" tag
		}
		else
		{
			// Example: Health 100 on a 1000 px screen gives 100 * 0.003 * 1000 = 300 px.
			var length = player.Health * 0.003f * Screen.width; // Calculates the Health / Max Health and applies it to full screen width
			var pos = guiTexture.pixelInset; // Gets the pixel width and height of the Health Bar
			pos.width = length; // Sets the width to what was calculated
			guiTexture.pixelInset = pos; // Aoolies the new width
		}
	}
}
