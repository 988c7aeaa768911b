using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class ReloadAnim : MonoBehaviour
{
	/// <summary>
	/// Images must hold at least 16 textures, indexes 0-15.
	/// </summary>
	public Texture[] Images; // Stores all animation frames
	public float ReloadTime; // How long it takes to animate
	public Button Button; // Reference to the reload Button
	public bool Reloading; // Is the gun Reloading
	
	public virtual void Update() // Called every frame
	{
		// Reads Button.Hit, which is set in FixedUpdate, so a press is seen only if an Update runs
		// while that pulse lasts.
		if (Button.Hit && !Reloading) // If button is pressed and the gun is not already reloading
		{
			StartCoroutine(Reload()); // Start the reload animation
			// Set in the same frame the coroutine starts, so the next Update cannot start a second
			// reload.
			Reloading = true; // Stop the player from reloading again before animation is done
		}
	}
	
	public virtual IEnumerator Reload () // Called when button is pressed
	{
		guiTexture.texture = Images[0]; // Changes the Button Texture to one frame on the reload animation
		// Each frame lasts ReloadTime/16. Example: ReloadTime 2 gives 0.125 s per frame and 2 s in
		// total.
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[1]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[2]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[3]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[4]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[5]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[6]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[7]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[8]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[9]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[10]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[11]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[12]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[13]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[14]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		guiTexture.texture = Images[15]; // Changes the Button Texture to one frame on the reload animation
		yield return new WaitForSeconds(ReloadTime / 16); // Waits for 1 16th of the Reload time
		// The texture stays on Images[15] afterwards. Only the flag is reset.
		Reloading = false; // Stop the Reload animation
	}
}
