using UnityEngine;
using System;

[Serializable]
public class CoinCount : MonoBehaviour
{
	public Shop Gold; // Stores Player Coin Count
	public int Count; // The Number Displayed on the Label
	public int Increment; // How fast the Coin count the goes up or down
	public Color PosColor; // When Gold is added
	public Color NegColor; // When Gold is removed
	public Color NormColor; // When Gold is normal
	
	public virtual void Start() // First Frame
	{
		// Starting at the real total means no count-up animation plays on load.
		Count = Gold.Coins;
	}
	
	public virtual void FixedUpdate() // Called every physivs frame like Update
	{
		// Example: Count 10, Coins 25, Increment 5 reaches 25 in three steps, shown in PosColor,
		// then NormColor.
		if (Count < Gold.Coins) // If the count if less than coins
		{
			guiText.material.color = PosColor; // Set color to added
			Count = Mathf.Min(Count + Increment, Gold.Coins); // Increase Count, up to the coins
		}
		if (Count > Gold.Coins) // If the count if more than coins
		{
			guiText.material.color = NegColor; // Set color to removed
			Count = Mathf.Max(Count - Increment, Gold.Coins); // Decrease count, down to the coins
		}
		if (Count == Gold.Coins) // If the count is equal to coins
		{
			guiText.material.color = NormColor; // Set color to normal
		}
		
		// Concatenating with "" turns the int into text, e.g. "25g".
		guiText.text = "" + Count + "g"; // Display Coin Count
	}
}
