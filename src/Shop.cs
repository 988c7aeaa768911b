/*
 * Runs a shop screen where the player drags a row of ships sideways and the row snaps to one of
 * four slots. OpenShop and CloseShop are coroutines that fade Fader up to about half opacity, swap
 * the main camera's culling mask while the screen is dimmed, then fade back out. Mode goes Closed,
 * Opening, Open, Closing, Closed, and Update only reads touches and the shop button while it is
 * "Open". Callers set FromMap to choose which layers CloseShop restores.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Shop : MonoBehaviour{
	public Transform Ships;
	public int CurrentShip = 0;
	public Button ShopButton;
	public string Mode = "Closed";
	public LayerMask ShopLayers;
	
	public LayerMask WorldLayers;
	public LayerMask MapLayers;
	public GUITexture Fader;
	
	public Gui Gui;
	
	public Vector3 Location;
	public int Coins = 0;
	public HealthDialog Refill;
	
	public bool FromMap = false;
	
	public void Update () {
	
		if(ShopButton.Hit && Mode == "Open"){
			
			ShopButton.Hit = false;
			StartCoroutine(CloseShop());
		
		}
		if(Mode == "Open"){
		
				// If there is at least one touch
			if ( Input.touchCount > 0 ) {
	        	// Go through each touch.
				var Touches = Input.touches;
				for ( var i = 0; i < Touches.Length; i++ ) {
					var CurrentTouch = Touches[i];
					
					// Touches between 20% and 80% of screen height drag the row at 0.002 units per
					// pixel, so a 100-pixel swipe moves it 0.2, then x is clamped to -0.9..0.66.
					if ( (CurrentTouch.position.y / Screen.height) > 0.2f && (CurrentTouch.position.y / Screen.height) < 0.8f ) {
						
						var ShipsPosition = Ships.position;
						ShipsPosition.x = ShipsPosition.x + (CurrentTouch.deltaPosition.x * 0.002f);
						Ships.position = ShipsPosition;
						ShipsPosition = Ships.position;
						ShipsPosition.x = Mathf.Clamp(ShipsPosition.x, -0.9f, 0.66f);
						Ships.position = ShipsPosition;
						}
						
					
					// A touch in the bottom fifth, right of 30% screen width, calls Refill.Open on
					// every frame it lasts.
					if ( (CurrentTouch.position.y / Screen.height) <  0.2f && (CurrentTouch.position.x / Screen.width) > 0.3f){
					
					Refill.Open();
					
					}
				}
			}else{
			// With no touch the row eases toward a slot: above 0.35 to 0.5 (ship 1), 0.03 to 0.35
			// to 0.187, -0.28 to 0.03 to -0.13, below -0.28 to -0.454 (ship 4); x exactly on a
			// threshold such as 0.35 matches no branch and stays put.
			if(Ships.position.x > 0.35f){
						var ShipsPosition = Ships.position;
						// SmoothStep clamps t to 1, so at 60 fps t is about 0.33 and slow frames
						// jump straight to the slot.
						ShipsPosition.x = Mathf.SmoothStep(ShipsPosition.x, 0.5f, (Time.deltaTime * 20));
						Ships.position = ShipsPosition;
						CurrentShip = 1;
						}else if(Ships.position.x < 0.35f && Ships.position.x > 0.03f){
						var ShipsPosition = Ships.position;
						ShipsPosition.x = Mathf.SmoothStep(ShipsPosition.x, 0.187f, (Time.deltaTime * 20));
						Ships.position = ShipsPosition;
						CurrentShip = 2;
						
						}else if(Ships.position.x < 0.03f && Ships.position.x > -0.28f){
						var ShipsPosition = Ships.position;
						ShipsPosition.x = Mathf.SmoothStep(ShipsPosition.x, -0.13f, (Time.deltaTime * 20));
						Ships.position = ShipsPosition;
						CurrentShip = 3;
						
						}else if(Ships.position.x < -0.28f){
						var ShipsPosition = Ships.position;
						ShipsPosition.x = Mathf.SmoothStep(ShipsPosition.x, -0.454f, (Time.deltaTime * 20));
						Ships.position = ShipsPosition;
						CurrentShip = 4;
						
						}
			}
			}
	}
	public IEnumerator OpenShop(){
		Mode = "Opening";
		
		// Lerping toward 0.6 lets alpha actually cross 0.5 and end the loop; each step waits one
		// fixed update.
		while(Fader.color.a < 0.5f){
			var FaderColor = Fader.color;
			FaderColor.a = Mathf.Lerp(FaderColor.a, 0.6f, (10 * Time.deltaTime));
    		Fader.color = FaderColor;
    		yield return new WaitForFixedUpdate();
		}
		// The camera mask and GUI change only once the fader is nearly half opaque.
		Camera.main.cullingMask = ShopLayers;
		Gui.Disable();
		while(Fader.color.a > 0){
			var FaderColor = Fader.color;
			// Aiming at -0.1 lets alpha drop to zero or below, so this loop ends rather than
			// approaching zero forever.
			FaderColor.a = Mathf.Lerp(FaderColor.a, -0.1f, (10 * Time.deltaTime));
    		Fader.color = FaderColor;
    		
    		
    		yield return new WaitForFixedUpdate();
		}
		
		// Input stays ignored for half a second after the fade before Mode becomes Open.
		yield return new WaitForSeconds(0.5f);
		Mode = "Open";
	}

	public IEnumerator CloseShop(){
	
			Mode = "Closing";
		
		while(Fader.color.a < 0.5f){
			var FaderColor = Fader.color;
			FaderColor.a = Mathf.Lerp(FaderColor.a, 0.6f, (10 * Time.deltaTime));
    		Fader.color = FaderColor;
    		yield return new WaitForFixedUpdate();
		}
		// From the map, map layers return and FromMap is cleared; otherwise world layers and the
		// GUI return.
		if(FromMap){
		Camera.main.cullingMask = MapLayers;
		FromMap = false;
		}else{
		Camera.main.cullingMask = WorldLayers;
		Gui.Enable();
		}
		while(Fader.color.a > 0){
			var FaderColor = Fader.color;
			FaderColor.a = Mathf.Lerp(FaderColor.a, -0.1f, (10 * Time.deltaTime));
    		Fader.color = FaderColor;
    		yield return new WaitForFixedUpdate();
		}
		Mode = "Closed";
	}
	}
