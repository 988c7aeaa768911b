using UnityEngine;
using System;

[Serializable]
public class SpeechBubble : MonoBehaviour
{
	public Transform Target; // Reference to current Ally
	
	public virtual void Update() // Called every frame
	{
		if (Target != null) // If there is a target
		{
			// WorldToScreenPoint returns pixels, which are divided by the screen size to get the
			// 0-1 viewport units this transform uses.
			Vector3 screenPos = Camera.main.WorldToScreenPoint(Target.position); // Converts ally 3d position to 2d screen position
			var pos = transform.position;
			// The offsets +0.08 x and +0.25 y place the bubble above and to the right of the
			// target.
			pos.x = Mathf.Lerp(transform.position.x, (screenPos.x / Screen.width) + 0.08f , Time.deltaTime * 10); // Moves the speech bubble to ally screen position
			// Lerp by deltaTime * 10 eases the bubble toward the target. If a frame lasts 0.1 s or
			// more, it snaps straight there.
			pos.y = Mathf.Lerp(transform.position.y, (screenPos.y / Screen.height) + 0.25f , Time.deltaTime * 10); // Moves the speech bubble to ally screen Position
			transform.position = pos;
		}
	}
	
	public virtual void Speak() // Called from another script
	{
		animation.Play("SpeechBubble"); //Plays Speech Bubble animation
	}
}
