using UnityEngine;
using System;

[Serializable]
public class HealthBar2 : MonoBehaviour
{
	public GUITexture Bar1; // Green Bar that shows current HP
	public GUITexture Bar2; // Lingering Red Bar that uses the Green Bar as a Mask
	public Texture Seg; // Segment Token Lable
	public Texture End; // End Segment Token Label
	public GUITexture Seg2; // Segment 2
	public GUITexture Seg3; // Segment 3
	public GUITexture Seg4; // Segment 4
	public GUITexture Seg5; // Segment 5
	public GUITexture Seg6; // Segment 6
	public ShipControl Player; // Reference to Player Data
	public int SmoothHealth; // Lingering Bar
	/// <summary>
	/// This is the pixels per HP as a fraction of screen width. It shrinks as MaxHealth grows, so
	/// the full bar stays about the same length.
	/// </summary>
	public float MaxLength;  // The Left edg of the Bar
	public GUIText Count; // Health Label on top of the Bar
	
	public virtual void Update() // Called every frame
	{
		
		if (Player == null) // If Player is not assigned
		{
			Player = GameObject.FindWithTag("Player").GetComponent<ShipControl>(); // Assign Player Data
		}
		
		// The segment markers shown depend on exact MaxHealth values. Any other value leaves the
		// previous frame's layout in place.
		if (Player.MaxHealth == 50) // Need more HP
		{
			// Example: 50 HP * 0.0023 = 0.115 of screen width. At 100 HP, 100 * 0.002 = 0.2.
			MaxLength = 0.0023f; // Move Bar for new HP
			Seg2.enabled = true; // Show Segment
			Seg3.enabled = false; // Hide Segment
			Seg4.enabled = false; // Hide Segment
			Seg5.enabled = false; // Hide Segment
			Seg6.enabled = false; // Hide Segment

			Seg2.texture = End; // Set Segment Texture
		}
		if (Player.MaxHealth == 100) // Need More HP
		{
			MaxLength = 0.002f; // Move Bar to for new HP
			Seg2.enabled = true; // Show Segment
			Seg3.enabled = true; // Show Segment
			Seg4.enabled = false; // Hide Segment
			Seg5.enabled = false; // Hide Segment
			Seg6.enabled = false; // Hide Segment

			Seg2.texture = Seg; // Set Segment Texture
			Seg3.texture = End; // Set Segment Texture
		}
		if (Player.MaxHealth == 150) // Need More HP
		{
			MaxLength = 0.00185f; // Move Bar for new HP
			Seg2.enabled = true; // Show Segment
			Seg3.enabled = true; // Show Segment
			Seg4.enabled = true; // Show Segment
			Seg5.enabled = false; // Hide Segment
			Seg6.enabled = false; // Hide Segment

			Seg2.texture = Seg; // Set Segment Texture
			Seg3.texture = Seg; // Set Segment Texture
			Seg4.texture = End; // Set Segment Texture
		}
		if (Player.MaxHealth == 200) // Need more HP
		{
			MaxLength = 0.0018f; // Move Bar for new HP
			Seg2.enabled = true; // Show Segment
			Seg3.enabled = true; // Show Segment
			Seg4.enabled = true; // Show Segment
			Seg5.enabled = true; // Show Segment
			Seg6.enabled = false; // Hide Segment

			Seg2.texture = Seg; // Set Segment Texture
			Seg3.texture = Seg; // Set Segment Texture
			Seg4.texture = Seg; // Set Segment Texture
			Seg5.texture = End; // Set Segment Texture
		}
		if (Player.MaxHealth == 250) // Need more HP
		{
			MaxLength = 0.00177f; // Move Bar for new HP
			Seg2.enabled = true; // Show Segment
			Seg3.enabled = true; // Show Segment
			Seg4.enabled = true; // Show Segment
			Seg5.enabled = true; // Show Segment
			Seg6.enabled = true; // Show Segment

			Seg2.texture = Seg; // Set Segment Texture
			Seg3.texture = Seg; // Set Segment Texture
			Seg4.texture = Seg; // Set Segment Texture
			Seg5.texture = Seg; // Set Segment Texture
			Seg6.texture = End; // Set Segment Texture
		}
		// SmoothHealth moves one HP per frame, so the trailing layer's speed depends on frame
		// rate.
		if (SmoothHealth > Player.Health) // If player lost HP
		{
			SmoothHealth--; // Lingering health goes down
		}
		if (SmoothHealth < Player.Health) // If player Gained HP
		{
			SmoothHealth++; // Lingering health goes up
		}
		// When healing, Bar2 is green at the new Health and Bar1 trails behind it.
		if (Player.Health >= SmoothHealth) // The Green Bar is in Front ( Gain HP )
		{
			var length = Player.Health * MaxLength * Screen.width; // Sets the Front Bar to Current Health
			var pos = Bar2.pixelInset;
			pos.width = length;
			Bar2.pixelInset = pos;
			Bar2.color = Color.green; // Green Bar is in Mask Mode
			
			var length2 = SmoothHealth * MaxLength * Screen.width; // Sets the Lingering bar to Lingering health
			var pos2 = Bar1.pixelInset;
			pos2.width = length2;
			Bar1.pixelInset = pos2;
		}
		// When damaged, Bar1 shows the new Health and Bar2 is red at the higher trailing value, so
		// the red section marks the HP lost.
		if (Player.Health < SmoothHealth) // The Red Bar is in Front ( Lost HP )
		{
			var length = Player.Health * MaxLength * Screen.width; // Sets the Front Bar to Current Health
			var pos = Bar1.pixelInset;
			pos.width = length;
			Bar1.pixelInset = pos;
			Bar2.color = Color.red; // Red Bar is in Mask Mode
			
			var length2 = SmoothHealth * MaxLength * Screen.width; // Sets the Lingering bar to Lingering health
			var pos2 = Bar2.pixelInset;
			pos2.width = length2;
			Bar2.pixelInset = pos2;
		}
		// The label shows the trailing value, so it counts down or up along with the bar.
		Count.text = "" + SmoothHealth + "/" + Player.MaxHealth; // Displays Health Count
		
	}
}
