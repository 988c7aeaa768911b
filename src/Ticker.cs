/*
 * Shows text messages that fade and rise: Start hides the text, and Message sets the text and
 * color, fades it in, holds it for half a second and fades it out, while Move slides it upward.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Ticker : MonoBehaviour {

	// Use this for initialization
	public virtual void Start () {
	
		Color hidden = guiText.material.color;
		hidden.a = 0;
		guiText.material.color = hidden;
	
	}
	
	/// <summary>
	/// Alpha rises by 0.05 a frame from zero, so the fade-in takes about 20 frames, and the alpha
	/// of the passed color is discarded.
	/// </summary>
	public virtual IEnumerator Message (string Msg , Color Col) {
	
	guiText.text = Msg;
	guiText.material.color = Col;
	Color start = guiText.material.color;
	start.a = 0;
	guiText.material.color = start;
	StartCoroutine(Move());
	 
	
	 while (guiText.material.color.a < 1) {
	 
	 Color fadeIn = guiText.material.color;
	 fadeIn.a += 0.05f;
	 guiText.material.color = fadeIn;
	 
	 	yield return null;
	 
	 }
	 
	 // The message holds at full alpha for half a second before it fades back out at the same
	 // rate.
	 yield return new WaitForSeconds(0.5f);
	 
	 
	 
	 while ( guiText.material.color.a > 0 ) {
	 
	 
	 	Color fadeOut = guiText.material.color;
	 	fadeOut.a -= 0.05f;
	 	guiText.material.color = fadeOut;
	 
	 	yield return null;
	 }
		
	}
	
	public virtual IEnumerator Move () {
	
	Vector3 start = transform.position;
	start.y = 0.8f;
	transform.position = start;
	
		// At 0.001 a frame, the climb from height 0.8 to 0.95 takes about 150 frames.
		while (transform.position.y < 0.95f ) {
		Vector3 step = transform.position;
		step.y += 0.001f;
		transform.position = step;
			
	
			yield return null;
		
		}
	}
}
