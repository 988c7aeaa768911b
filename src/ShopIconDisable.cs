/*
 * Hides the shop icon and its touch handling until the saved Quest2 string is "Comp"; Enable shows
 * both again.
 */
using UnityEngine;
using System;

[Serializable]
public class ShopIconDisable : MonoBehaviour{

public ShopIcon Icon;
public void Start(){
if(PlayerPrefs.GetString("Quest2") != "Comp"){
				guiTexture.enabled = false;
				Icon.enabled = false;
				}
	}
public void Enable(){
guiTexture.enabled = true;
Icon.enabled = true;
}

}
