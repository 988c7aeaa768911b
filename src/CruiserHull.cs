/*
 * Lowers the linked Cruiser's Health when a cannonball clone enters this trigger, by the number in
 * the ball's name, so "CannonBall2(Clone)" takes off 2.
 */
using UnityEngine;

[System.Serializable]
public class CruiserHull : MonoBehaviour {

public EnemyShipCruiser Cruiser;

	/// <summary>
	/// Only these five exact names deal damage, and every other collider is ignored.
	/// </summary>
	public virtual void OnTriggerEnter ( Collider theCollision  ) {
		if ((theCollision.gameObject).name == "CannonBall1(Clone)" ) {
            Cruiser.Health  -=1;
        }
        if ((theCollision.gameObject).name == "CannonBall2(Clone)" ) {
            Cruiser.Health  -=2;
        }
         if ((theCollision.gameObject).name == "CannonBall3(Clone)" ) {
            Cruiser.Health  -=3;
        }
         if ((theCollision.gameObject).name == "CannonBall4(Clone)" ) {
            Cruiser.Health  -=4;
        }
         if ((theCollision.gameObject).name == "CannonBall5(Clone)" ) {
            Cruiser.Health  -=5;
        }
        
     
    }
}
