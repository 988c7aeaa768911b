using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class Menu : MonoBehaviour
{
	public GUITexture Pause; // GuiTexture to Pause the Game
	public GUITexture Resume; // GuiTexture to Resume Gameplay
	public GUITexture New1; // GuiTexture that opens New game page
	public GUITexture New2; // GuiTexture that starts a new game
	public GUITexture Exit; // GuiTexture that quits the game
	public GUITexture Credits; // GuiTexture that opens the Credits page
	public GUITexture Back; // GuiTexture that returns to the Menu
	public String MenuMode; // Stores current Menu State
	public MusicMan Music; // Reference to the Music Manager
	public Texture MenuTex; // Menu Label
	public Texture CreditsTex; // Credits Label
	public Texture NewgameTex; // New Game Label
	public MiniMap Map; // Reference to The MiniMap
	
	
	/// <summary>
	/// Set in the constructor so the menu starts closed before any Update runs.
	/// </summary>
	public Menu() // Constructor Function
	{
		MenuMode = "Closed"; // Defaults the Menu to closed
	}

	public virtual void Update() // Called Once Per frame
	{
		if (Input.touchCount > 0) // Checks for any touch imput on Screen
		{
			// Only the first touch is read, so extra fingers cannot press menu items.
			var singleTouch = Input.touches[0]; // Stores the first touch position 
			
			// OpenMenu sets MenuMode to "Opening" at once, so another tap on Pause while it waits
			// starts no second coroutine.
			if (MenuMode == "Closed" && singleTouch.phase == TouchPhase.Began && (Pause.HitTest(singleTouch.position))) // If Player Touches Pause while Menu is closed
			{
				StartCoroutine(OpenMenu()); // Slowly open the menu
			}
			if (MenuMode == "Open") // If the menu is open
			{
				if (singleTouch.phase == TouchPhase.Began && (Pause.HitTest(singleTouch.position))) // If the player touches pause
				{
					CloseMenu(); // Close the menu
				}
				if (singleTouch.phase == TouchPhase.Began && (Resume.HitTest(singleTouch.position))) // If the player touches resume
				{
					CloseMenu(); // Close the menu
				}
				if (singleTouch.phase == TouchPhase.Began && (New1.HitTest(singleTouch.position))) // If player touches New Game
				{
					StartCoroutine(NewMenu()); // Open the New game page of the menu
				}
				if (singleTouch.phase == TouchPhase.Began && (Credits.HitTest(singleTouch.position))) // If player touches Credits
				{
					StartCoroutine(CreditsMenu()); // Open the Credits Page of the menu
				}
				if (singleTouch.phase == TouchPhase.Began && (Exit.HitTest(singleTouch.position))) // If player touches Exit Game
				{
					ExitGame(); // Exit Game
				}
			}
			if (MenuMode == "Credits") // If the Credits Page is open
			{
				if (singleTouch.phase == TouchPhase.Began && (Back.HitTest(singleTouch.position))) // If the player touches the back button
				{
					GoBack(); // Go back to the menu Page
				}
			}
			if (MenuMode == "New") // If the New Game Page is open
			{
				if (singleTouch.phase == TouchPhase.Began && (New2.HitTest(singleTouch.position))) // If the Player Touches New Game Again
				{
					New(); // Start a New Game
				}
				if (singleTouch.phase == TouchPhase.Began && (Back.HitTest(singleTouch.position))) // If the player touches the back button
				{
					GoBack(); // Go back to the menu Page
				}
			}
		}
	}
	
	public virtual IEnumerator OpenMenu () // Called when you want to open the menu
	{
		MenuMode = "Opening"; // Sets current menu state to opening
		animation.Play("FadeIn"); // Plays the menu opening animation
		Music.StartCoroutine(Music.Dim()); // Dims the Music slowly
		// WaitForSeconds uses scaled time, so timeScale must still be 1 here. It is set to 0 only
		// after the last wait.
		yield return new WaitForSeconds(0.2f); // waits for 0.2 seconds
		Map.enabled = false; // Disable Minimap
		yield return new WaitForSeconds(0.3f); // Waits for mendu to open fully
		MenuMode = "Open"; // Sets current menu state to opent
		// Set last because a coroutine waiting on WaitForSeconds would never resume once timeScale
		// is 0.
		Time.timeScale = 0; // Pauses the game
	}
	
	public virtual void CloseMenu () // Called when you want to close the menu
	{
		// Restored first so scaled animations and the music UnDim can run.
		Time.timeScale = 1; // Resumes the game
		animation.Play("FadeOut"); // Plays the menu closing animation
		MenuMode = "Closed"; // Sets the current menu state to closed
		Music.StartCoroutine(Music.UnDim()); // Returns the Music back to normal levels
		Map.enabled = true; // Enable Minimap
	}
	
	public virtual void ExitGame () // Called when you want to exit the game
	{
		Application.Quit(); // Quits the game
	}
	
	public virtual IEnumerator CreditsMenu() // Called when you want to open the credits page
	{
		guiTexture.texture = CreditsTex; // Changes the full menu texture to the Credits Page
		// Waiting one frame stops the same tap from also matching the buttons on the new page
		// during this Update.
		yield return null;
		MenuMode = "Credits"; // Sets the current menu state to Credits
	}
	
	public virtual IEnumerator NewMenu() // Called when you want to open the new game page
	{
		guiTexture.texture = NewgameTex; // Changes the full menu texture to the New Game Page
		yield return null;
		MenuMode = "New"; // Sets the current menu state to New
	}
	
	public virtual void New() // Called when you want to start a new game
	{
		// timeScale persists across scene loads, so it must be reset before reloading.
		Time.timeScale = 1; // Resumes the game
		PlayerPrefs.DeleteAll(); // Wipes all save data
		Application.LoadLevel(0); // Reloads the level
	}
	
	public virtual void GoBack() // Called when you want to return back to the menu page
	{
		MenuMode = "Open"; // Sets the current menu state to open
		guiTexture.texture = MenuTex; // Changes the full menu texture to the menu texture
	}
}
