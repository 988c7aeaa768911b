/*
 * Copies saved PlayerPrefs values into public fields every frame, in the editor as well as in play
 * mode, so they can be watched in the Inspector.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class Playerprefs : MonoBehaviour {
	
	public int location;
	public string CurrentQuest;
	public int CurrentShip;
	
	public int health;
	public int ammo;
	public int coins;
	
	public string Quest0;
	public string Quest1;
	public string Quest2;
	public string Quest3;
	public string Quest4;
	public string Quest5;
	public string Quest6;
	public string Quest7;
	public string Quest8;
	
	public virtual void Update()
	{
		// This only reads: editing these fields never writes back, and a missing key reads as 0 or
		// an empty string.
		location = PlayerPrefs.GetInt("Location");
		CurrentShip = PlayerPrefs.GetInt("CurrentShip");
		
		health = PlayerPrefs.GetInt("Health");
		ammo = PlayerPrefs.GetInt("Ammo");
		coins = PlayerPrefs.GetInt("Coins");
		
		Quest0 = PlayerPrefs.GetString("Quest0");
		Quest1 = PlayerPrefs.GetString("Quest1");
		Quest2 = PlayerPrefs.GetString("Quest2");
		Quest3 = PlayerPrefs.GetString("Quest3");
		Quest4 = PlayerPrefs.GetString("Quest4");
		Quest5 = PlayerPrefs.GetString("Quest5");
		Quest6 = PlayerPrefs.GetString("Quest6");
		Quest7 = PlayerPrefs.GetString("Quest7");
		Quest8 = PlayerPrefs.GetString("Quest8");
	}

}
