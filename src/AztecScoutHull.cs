/*
 * Takes Health off the linked AztecScout whenever a cannonball clone enters this trigger, by the
 * digit in the ball's name, so "CannonBall5(Clone)" takes off 5.
 */
using UnityEngine;

[System.Serializable]
public class AztecScoutHull : MonoBehaviour {

public AztecScout AztecScout;

	/// <summary>
	/// Only these five exact names count, so every other collider passes through without any
	/// damage.
	/// </summary>
	public virtual void OnTriggerEnter ( Collider theCollision  ) {
		if ((theCollision.gameObject).name == "CannonBall1(Clone)" ) {
            AztecScout.Health  -=1;
        }
        if ((theCollision.gameObject).name == "CannonBall2(Clone)" ) {
            AztecScout.Health  -=2;
        }
         if ((theCollision.gameObject).name == "CannonBall3(Clone)" ) {
            AztecScout.Health  -=3;
        }
         if ((theCollision.gameObject).name == "CannonBall4(Clone)" ) {
            AztecScout.Health  -=4;
        }
         if ((theCollision.gameObject).name == "CannonBall5(Clone)" ) {
            AztecScout.Health  -=5;
        }
        
     
    }
}
