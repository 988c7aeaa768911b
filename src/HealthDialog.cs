/*
 * Keeps the player's health and ammo readouts current and runs a paid refill dialog. Each frame it
 * reads health and ammo from the ShipControl and Cannons components on the object tagged "Player".
 * While Mode is "Open", tapping Okay with at least 200 coins restores both to their maximums and
 * charges 200 coins. With fewer coins, the tap closes the dialog and shows a money notice instead.
 * Open and Close show or hide the dialog by setting texture alpha to 0.5 or 0 and switching the
 * two text labels on or off.
 */
using UnityEngine;

[System.Serializable]
public class HealthDialog : MonoBehaviour 
{
	public GUIText HealthText;
	public GUIText AmmoText;
	public ShipControl Player;
	public Cannons PlayerCannons;
	public Shop Shop;
	public GUITexture Okay;
	public GUITexture Cancel;
	public string Mode = "Closed";
	public GUITexture MoneyDialog;
	public GUITexture MoneyOkay;
	
	public void Update()
	{
		// Player is null at start and again after the tagged ship is destroyed, as Ship does on a
		// purchase, so this lookup binds both components to the current ship.
		if(Player == null)
		{
			Player = GameObject.FindWithTag("Player").GetComponent<ShipControl>();
			PlayerCannons = GameObject.FindWithTag("Player").GetComponent<Cannons>();
		}
		
		HealthText.text = Player.Health.ToString() + "/" + Player.MaxHealth.ToString();
		AmmoText.text = PlayerCannons.Ammo.ToString() + "/" + PlayerCannons.MaxAmmo.ToString();
		
		if(Input.touchCount > 0)
		{
			foreach (Touch _touch in Input.touches) 
			{
				// The tests Coins > 199 and Coins < 200 split integer coin counts at 200. For
				// example, 200 coins pays and leaves 0, while 199 goes to the next branch. Because
				// Close sets Mode to "Closed", a purchase cannot also fall into the next branch on
				// the same touch.
				if(Mode == "Open" && Okay.HitTest(_touch.position) && Shop.Coins > 199)
				{
					Player.Health = Player.MaxHealth;
					PlayerCannons.Ammo = PlayerCannons.MaxAmmo;
					Shop.Coins = Shop.Coins - 200;
					Close();
				}
				
				if(Mode == "Open" && Okay.HitTest(_touch.position) && Shop.Coins < 200)
				{
					Close();
				
					var theColor = MoneyDialog.color;
					theColor.a = 0.5f;
					MoneyDialog.color = theColor;
				
					theColor = MoneyOkay.color;
					theColor.a = 0.5f;
					MoneyOkay.color = theColor;
				}
			
				// The money notice has no mode string of its own; an alpha of exactly 0.5 marks it
				// as shown. Only the literals 0.5 and 0 are ever assigned, so the equality test
				// matches.
				if(MoneyDialog.color.a == 0.5f)
				{
					if(MoneyOkay.HitTest(_touch.position))
					{
						var theColor = MoneyDialog.color;
						theColor.a = 0;
						MoneyDialog.color = theColor;
					
						theColor = MoneyOkay.color;
						theColor.a = 0;
						MoneyOkay.color = theColor;
					}
				}
				
				if(Mode == "Open" && Cancel.HitTest(_touch.position))
					Close();
			}
		}
	}
	
	/// <summary>
	/// Mode passes through "Opening" and ends as "Open" within this one call, so Update only ever
	/// sees "Open". guiTexture is this object's own texture, which serves as the dialog background.
	/// </summary>
	public void Open()
	{
		Mode = "Opening";
		
		var theColor = guiTexture.color;
		theColor.a = .5f;
		guiTexture.color = theColor;
		
		theColor = Okay.color;
		theColor.a = .5f;
		Okay.color = theColor;
		
		theColor = Cancel.color;
		theColor.a = .5f;
		Cancel.color = theColor;
		
		HealthText.enabled = true;
		AmmoText.enabled = true;
		
		Mode = "Open";
	}
	
	/// <summary>
	/// Okay and Cancel taps are ignored afterwards because Update checks for Mode "Open".
	/// </summary>
	public void Close()
	{
		Mode = "Closing";
		
		var theColor = guiTexture.color;
		theColor.a = 0;
		guiTexture.color = theColor;
		
		theColor = Okay.color;
		theColor.a = 0;
		Okay.color = theColor;
		
		theColor = Cancel.color;
		theColor.a = 0;
		Cancel.color = theColor;
		
		HealthText.enabled = false;
		AmmoText.enabled = false;
		
		Mode = "Closed";
	}
}
