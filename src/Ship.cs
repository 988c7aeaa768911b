/*
 * Represents one buyable ship entry in the shop. On every physics step it marks itself purchased
 * from the saved "CurrentShip" value. It also eases its widgets toward 0.5 alpha when
 * Shop.CurrentShip selects it, or toward 0.1 otherwise, and then handles touches. Tapping Buy on a
 * selected, unpurchased entry sets alpha to 0.5 on either the money notice or the confirm dialog.
 * Later taps check that alpha value to tell whether the notice or dialog is up. Confirming
 * subtracts Price from the coins, saves ShipNum, and replaces the "Player" object with a new Spawn
 * instance at the same position.
 */
using UnityEngine;

[System.Serializable]
public class Ship : MonoBehaviour 
{
	public Shop Shop;
	public GUITexture ShipInfo;
	public GUITexture Buy;
	public GUITexture Cost;
	public GUITexture ShipIcon;
	public int ShipNum;
	public bool Purchased;
	public int Price;
	public GUITexture Dialog;
	public GUITexture Okay;
	public GUITexture Cancel;
	public GUITexture MoneyDialog;
	public GUITexture MoneyOkay;
	public string Mode;
	public Texture2D PurchasedTexture;
	public GameObject Spawn;
	public int MaxHealth;
	public int MaxAmmo;
	
	public void FixedUpdate()
	{
		// GetInt returns 0 when the key is absent, and the test means saved >= ShipNum. So ship 0
		// always counts as purchased, and a saved value of 2 marks entries 0 through 2.
		if(PlayerPrefs.GetInt("CurrentShip") > ShipNum - 1)
			Purchased = true;
		
		// Nothing here sets Purchased back to false, so once it is set, Buy stays disabled and
		// Cost keeps showing PurchasedTexture.
		if(Purchased)
		{
			Buy.enabled = false;
			Cost.texture = PurchasedTexture;
		}
		
		if(Shop.CurrentShip == ShipNum)
		{
			var theColor = ShipInfo.color;
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep. At the default 0.02
			// seconds the Lerp factor is 0.4, so each step closes 40% of the remaining gap to 0.5.
			theColor.a = Mathf.Lerp(ShipInfo.color.a, 0.5f, Time.deltaTime * 20);
			ShipInfo.color = theColor;
			theColor = Buy.color;
			theColor.a = Mathf.Lerp(Buy.color.a, 0.5f, Time.deltaTime * 20);
			Buy.color = theColor;
			theColor = Cost.color;
			theColor.a = Mathf.Lerp(Cost.color.a, 0.5f, Time.deltaTime * 20);
			Cost.color = theColor;
			theColor = ShipIcon.color;
			theColor.a = Mathf.Lerp(ShipIcon.color.a, 0.5f, Time.deltaTime * 20);
			ShipIcon.color = theColor;
		}
	
		else
		{
			// Unselected entries fade toward 0.1 rather than fully out, so they stay faintly
			// visible.
			var theColor = ShipInfo.color;
			theColor.a = Mathf.Lerp(ShipInfo.color.a, 0.1f, Time.deltaTime * 20);
			ShipInfo.color = theColor;
			theColor = Buy.color;
			theColor.a = Mathf.Lerp(Buy.color.a, 0.1f, Time.deltaTime * 20);
			Buy.color = theColor;
			theColor = Cost.color;
			theColor.a = Mathf.Lerp(Cost.color.a, 0.1f, Time.deltaTime * 20);
			Cost.color = theColor;
			theColor = ShipIcon.color;
			theColor.a = Mathf.Lerp(ShipIcon.color.a, 0.1f, Time.deltaTime * 20);
			ShipIcon.color = theColor;
		}
	
		if(Input.touchCount > 0)
		{
			foreach (Touch _touch in Input.touches) 
			{
				// The tests Price > Coins and Price < Coins + 1 split integer cases. For example,
				// with Price 500, having 499 coins shows the money notice and having 500 shows the
				// confirm dialog.
				if(!Purchased && Shop.CurrentShip == ShipNum && Buy.HitTest(_touch.position)  &&  Price > Shop.Coins)
				{
					var theColor = MoneyDialog.color;
					theColor.a = 0.5f;
					MoneyDialog.color = theColor;
				
					theColor = MoneyOkay.color;
					theColor.a = 0.5f;
					MoneyOkay.color = theColor;
				}
				
				// The nested ifs let only the selected entry dismiss the money notice.
				if(Shop.CurrentShip == ShipNum)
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
				
				if(!Purchased && Shop.CurrentShip == ShipNum && Buy.HitTest(_touch.position)  &&  Price < Shop.Coins + 1)
				{
					var theColor = Dialog.color;
					theColor.a = 0.5f;
					Dialog.color = theColor;
				
					theColor = Okay.color;
					theColor.a = 0.5f;
					Okay.color = theColor;
				
					theColor = Cancel.color;
					theColor.a = 0.5f;
					Cancel.color = theColor;
				}
			
				if(Shop.CurrentShip == ShipNum)
				if(Dialog.color.a == 0.5f)
				{
					if(Okay.HitTest(_touch.position))
					{
						// Setting Purchased here takes effect at once. Then, from the next step,
						// the PlayerPrefs check in FixedUpdate keeps it set across runs.
						Purchased = true;
					
						var theColor = Dialog.color;
						theColor.a = 0;
						Dialog.color = theColor;
					
						theColor = Okay.color;
						theColor.a = 0;
						Okay.color = theColor;
					
						theColor = Cancel.color;
						theColor.a = 0;
						Cancel.color = theColor;
					
						Shop.Coins = Shop.Coins - Price;
						// Once ShipNum is saved, the FixedUpdate check marks this entry and all
						// lower-numbered entries as purchased.
						PlayerPrefs.SetInt("CurrentShip", ShipNum);
						
						// The position is read before the Destroy call. The new Spawn instance
						// gets identity rotation, not the old ship's heading.
						Vector3 ShipSpawn = GameObject.FindWithTag("Player").transform.position;
					
						Destroy(GameObject.FindWithTag("Player"));
						Instantiate(Spawn, ShipSpawn, Quaternion.identity);
					}
				}
			
				// Unlike the Okay branch, Cancel is not limited to the selected entry.
				if(Dialog.color.a == 0.5f)
				{
					if(Cancel.HitTest(_touch.position))
					{
						var theColor = Dialog.color;
						theColor.a = 0;
						Dialog.color = theColor;
					
						theColor = Okay.color;
						theColor.a = 0;
						Okay.color = theColor;
					
						theColor = Cancel.color;
						theColor.a = 0;
						Cancel.color = theColor;
					}
				}
			}
	    }
	}
}
