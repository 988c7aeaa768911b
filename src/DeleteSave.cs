using UnityEngine;
using System;

[Serializable]
public class DeleteSave : MonoBehaviour
{
	public virtual void Update() // Called every frame
	{
		if (Input.touchCount > 0) // Checks for any screen touch
		{
			foreach (Touch touch in Input.touches) // Checks all screen touches
			{
				// Acts on release (Ended), not on press.
				if (touch.phase == TouchPhase.Ended  && (guiTexture.HitTest(touch.position))) // If user touches the button
				{
					PlayerPrefs.DeleteAll(); // Deletes all save Data
					// The quest key is written after DeleteAll so the reloaded scene starts at
					// Quest3.
					PlayerPrefs.SetString("CurrentQuest", "Quest3"); // Defaults the Quest back to 3
					Application.LoadLevel(0); // Reload The level
				}
			}	
		}	
	}
}
