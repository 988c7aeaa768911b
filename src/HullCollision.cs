/*
 * Raises the hit flag for one frame when one of the five cannonball clones enters this trigger,
 * without changing any health value.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HullCollision : MonoBehaviour {

	public bool hit;

	/// <summary>
	/// Because this handler runs as a coroutine, hit is set true now and cleared after yielding one
	/// frame, so anything reading hit in that frame sees the impact. A collider matching none of
	/// the names leaves hit unchanged.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter ( Collider theCollision  ) {
		if ((theCollision.gameObject).name == "CannonBall1(Clone)" ) {
            hit = true;
            yield return null;
            hit = false;
        }
        if ((theCollision.gameObject).name == "CannonBall2(Clone)" ) {
            hit = true;
            yield return null;
            hit = false;
        }
         if ((theCollision.gameObject).name == "CannonBall3(Clone)" ) {
            hit = true;
            yield return null;
            hit = false;
        }
         if ((theCollision.gameObject).name == "CannonBall4(Clone)" ) {
            hit = true;
            yield return null;
            hit = false;
        }
         if ((theCollision.gameObject).name == "CannonBall5(Clone)" ) {
            hit = true;
            yield return null;
            hit = false;
        }
        
     
    }
}
