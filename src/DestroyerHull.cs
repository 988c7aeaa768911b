/*
 * Takes Health off the linked EnemyShipDestroyer when a cannonball clone enters this trigger, by
 * the digit in the ball's name, so "CannonBall4(Clone)" takes off 4.
 */
using UnityEngine;

[System.Serializable]
public class DestroyerHull : MonoBehaviour {

public EnemyShipDestroyer Destroyer;

	/// <summary>
	/// Exact name matching means any other collider, or a ball without the clone suffix, leaves
	/// Health unchanged.
	/// </summary>
	public virtual void OnTriggerEnter ( Collider theCollision  ) {
		if ((theCollision.gameObject).name == "CannonBall1(Clone)" ) {
            Destroyer.Health  -=1;
        }
        if ((theCollision.gameObject).name == "CannonBall2(Clone)" ) {
            Destroyer.Health  -=2;
        }
         if ((theCollision.gameObject).name == "CannonBall3(Clone)" ) {
            Destroyer.Health  -=3;
        }
         if ((theCollision.gameObject).name == "CannonBall4(Clone)" ) {
            Destroyer.Health  -=4;
        }
         if ((theCollision.gameObject).name == "CannonBall5(Clone)" ) {
            Destroyer.Health  -=5;
        }
        
     
    }
}
