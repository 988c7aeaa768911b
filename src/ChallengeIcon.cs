/*
 * Each frame, moves this GUI texture to the screen point of the map's challenge and shows it only
 * while that challenge is active.
 */
using UnityEngine;

[System.Serializable]
public class ChallengeIcon : MonoBehaviour {

public MiniMap Map;

public virtual void Update () {

	Vector3 ScreenPos = Camera.main.WorldToScreenPoint(Map.Challenge);
	
	// Dividing by screen size turns pixels into 0–1 viewport units, so x 480 on a 960-wide screen
	// gives 0.5.
	float x = ScreenPos.x / Screen.width;
	Vector3 posX = transform.position;
	posX.x = x;
	transform.position = posX;
	float y = ScreenPos.y / Screen.height;
	Vector3 posY = transform.position;
	posY.y = y;
	transform.position = posY;
	
	if (Map.ChallengeActive) {
	guiTexture.enabled = true;
	}
	else {
	guiTexture.enabled = false;
	}
	
	


}
}
