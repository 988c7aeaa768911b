/*
 * Animates a collectible that spins the whole time. It grows from zero to full size with its
 * particles on and its ring fading in. Once the player touches it, it switches to an end phase
 * that shrinks it and fades the ring, and its parent object is destroyed four seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Pickup : MonoBehaviour {

	public string phase;
	
	public ParticleSystem Particle1;
	public ParticleSystem Particle2;
	public GameObject Ring;
	public Color color;
	
	
	public virtual void Start()
	{
		phase = "start";
		{
			Vector3 scaleX = transform.localScale;
			scaleX.x = 0;
			transform.localScale = scaleX;
		}
		{
			Vector3 scaleY = transform.localScale;
			scaleY.y = 0;
			transform.localScale = scaleY;
		}
		{
			Vector3 scaleZ = transform.localScale;
			scaleZ.z = 0;
			transform.localScale = scaleZ;
		}
	}
	
	public virtual void Update() 
	{
		// Rotates one degree about the local up axis per frame, so the spin speed depends on the
		// frame rate.
		transform.Rotate(Vector3.up);

		if (phase == "start")
		{
			// Growth adds 0.02 per frame, so full size takes about 50 frames; only x is checked
			// because all three axes change together.
			if (transform.localScale.x < 1)
			{
				{
					Vector3 scaleX = transform.localScale;
					scaleX.x += 0.02f;
					transform.localScale = scaleX;
				}
				{
					Vector3 scaleY = transform.localScale;
					scaleY.y += 0.02f;
					transform.localScale = scaleY;
				}
				{
					Vector3 scaleZ = transform.localScale;
					scaleZ.z += 0.02f;
					transform.localScale = scaleZ;
				}
				Particle1.enableEmission = true;
				Particle2.enableEmission = true;
				// Lerping by deltaTime moves alpha a fraction of the remaining gap toward 0.5 each
				// frame, and this stops when growth ends.
				color.a = Mathf.Lerp(color.a, 0.5f, Time.deltaTime);
				Ring.renderer.material.SetColor("_TintColor", color);
			}
		}
		if (phase == "end")
		{
			// Shrinks 0.02 per frame, about 50 frames from full size, while the ring alpha drops
			// by the same step.
			if (transform.localScale.x > 0)
			{
				{
					Vector3 scaleX = transform.localScale;
					scaleX.x -= 0.02f;
					transform.localScale = scaleX;
				}
				{
					Vector3 scaleY = transform.localScale;
					scaleY.y -= 0.02f;
					transform.localScale = scaleY;
				}
				{
					Vector3 scaleZ = transform.localScale;
					scaleZ.z -= 0.02f;
					transform.localScale = scaleZ;
				}
				Particle1.enableEmission = false;
				Particle2.enableEmission = false;
				color.a -= 0.02f;
				Ring.renderer.material.SetColor("_TintColor", color);
			}
		}
	}
	

	/// <summary>
	/// Unity runs an IEnumerator trigger handler as a coroutine, so the four-second wait lets the
	/// shrink play before the parent is destroyed.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter(Collider theCollision)
	{
		if (theCollision.gameObject.tag == "Player")
		{
			phase = "end";
			yield return new WaitForSeconds(4);
			Destroy(transform.parent.gameObject);
		}
	}
}
