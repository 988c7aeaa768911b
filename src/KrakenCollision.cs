/*
 * Sets hit to true when a clone of any of five numbered cannonball prefabs enters this trigger;
 * nothing here sets it back to false.
 */
using UnityEngine;

[System.Serializable]
public class KrakenCollision : MonoBehaviour 
{
	public bool hit;
		
	public virtual void OnTriggerEnter(Collider theCollision)
	{
		if (theCollision.gameObject.name == "CannonBall1(Clone)") hit = true;
		if (theCollision.gameObject.name == "CannonBall2(Clone)") hit = true;
		if (theCollision.gameObject.name == "CannonBall3(Clone)") hit = true;
		if (theCollision.gameObject.name == "CannonBall4(Clone)") hit = true;
		if (theCollision.gameObject.name == "CannonBall5(Clone)") hit = true;
	}
}
