using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class ShopTrigger : MonoBehaviour{

	public Shop Store;
	
	public Renderer Mark;
	public Renderer Marker;
	public void Start(){
	
	// The trigger uses the same quest gate as the map icon.
	if(PlayerPrefs.GetString("Quest2") != "Comp"){
				collider.enabled = false;
				Mark.enabled = false;
				Marker.enabled = false;
				}
	
	}
	public IEnumerator Open () {
		
		collider.enabled = true;
		Mark.enabled = true;
		Marker.enabled = true;
		animation.Play("QuestTriggerOpen");
		// The opening animation gets one second before "QuestTrigger" replaces it.
		yield return new WaitForSeconds(1);
		animation.Play("QuestTrigger");
	}
	
	public void OnTriggerEnter (Collider theCollision){
		// Only Player-tagged colliders open the shop, and only while it is closed. FromMap stays
		// false, so closing returns to the world.
		if (theCollision.gameObject.tag == "Player" && Store.Mode == "Closed") 
		
		Store.StartCoroutine(Store.OpenShop());
		}
	}
