/*
 * Opens the shop from a map icon when a touch ends over this GUITexture, the map is showing and
 * the shop is closed, then sets FromMap so closing returns to the map.
 */
using UnityEngine;
using System;

[Serializable]
[ExecuteInEditMode]
public class ShopIcon : MonoBehaviour{

	public Shop Store;
	public WorldMap Map;

	public void Update(){
		
		// If there is at least one touch
		var moved = false;
		if ( Input.touchCount > 0 ) {
			// Go through each touch.
			var Touches = Input.touches;
			for ( var i = 0; i < Touches.Length; i++ ) {
				var CurrentTouch = Touches[i];
				if ( CurrentTouch.phase == TouchPhase.Moved) {
					moved = true;
					}
				// moved is reset each frame and covers only touches earlier in this frame's list.
				if(CurrentTouch.phase == TouchPhase.Ended && !moved && guiTexture.HitTest (CurrentTouch.position) && Map.MapMode && Store.Mode == "Closed"){
					
					Store.StartCoroutine(Store.OpenShop());
					Store.FromMap = true;
					}
				}
			}
		}
	}
