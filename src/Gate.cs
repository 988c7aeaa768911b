/*
 * When space is pressed, swings two gate leaves in opposite directions by 3 degrees a frame,
 * opening until the first leaf's local y angle drops to 160 or below and closing until it reaches
 * 270 or above.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Gate : MonoBehaviour {

public Transform Gate1;
public Transform Gate2;

public bool Opened;

public virtual void Update (){

	// Opened changes only when a swing finishes, so the direction is decided by the last completed
	// swing.
	if ( Input.GetKeyDown("space") && Opened == false ) StartCoroutine(Open());
	if (Input.GetKeyDown("space") && Opened ) StartCoroutine(Close());
	
}
public virtual IEnumerator Open (){

	
	


	// Euler angles read back in the range 0–360, so from 270 the loop steps 267, 264 and so on and
	// stops at 159 after 37 frames.
	while (Gate1.localEulerAngles.y > 160 )	
	{
	Vector3 angles1 = Gate1.localEulerAngles;
	angles1.y = Gate1.localEulerAngles.y - 3;
	Gate1.localEulerAngles = angles1;
	Vector3 angles2 = Gate2.localEulerAngles;
	angles2.y = Gate2.localEulerAngles.y + 3;
	Gate2.localEulerAngles = angles2;
	yield return null;
	
	
	}
	
	
	Opened = true;
}
public virtual IEnumerator Close(){

	
	// The closing swing mirrors the opening one, so from 159 it stops at 270 after 37 frames.
	while (Gate1.localEulerAngles.y < 270 )	
	{
	Vector3 angles1 = Gate1.localEulerAngles;
	angles1.y = Gate1.localEulerAngles.y + 3;
	Gate1.localEulerAngles = angles1;
	Vector3 angles2 = Gate2.localEulerAngles;
	angles2.y = Gate2.localEulerAngles.y - 3;
	Gate2.localEulerAngles = angles2;
	yield return null;
	
	
	}

	Opened = false;
}
}
