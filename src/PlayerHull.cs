/*
 * Lowers the player ship's Health when a cannonball clone enters this trigger, by the digit in the
 * ball's name, so "CannonBall2(Clone)" takes off 2.
 */
using UnityEngine;

[System.Serializable]
public class PlayerHull : MonoBehaviour {

public ShipControl Hull;

	/// <summary>
	/// Only these five exact names count, and every other collider is ignored.
	/// </summary>
	public virtual void OnTriggerEnter ( Collider theCollision  ) {
		if ((theCollision.gameObject).name == "CannonBall1(Clone)" ) {
            Hull.Health  -=1;
        }
        if ((theCollision.gameObject).name == "CannonBall2(Clone)" ) {
            Hull.Health  -=2;
        }
         if ((theCollision.gameObject).name == "CannonBall3(Clone)" ) {
            Hull.Health  -=3;
        }
         if ((theCollision.gameObject).name == "CannonBall4(Clone)" ) {
            Hull.Health  -=4;
        }
         if ((theCollision.gameObject).name == "CannonBall5(Clone)" ) {
            Hull.Health  -=5;
        }
        
     
    }
}
