/*
 * Lowers the linked VayneManOfWar's Health when a cannonball clone enters this trigger, by the
 * digit in the ball's name, so "CannonBall2(Clone)" takes off 2.
 */
using UnityEngine;

[System.Serializable]
public class VayneManofWarHull : MonoBehaviour {

public VayneManOfWar ManOfWar;

	/// <summary>
	/// Matching is by exact name, so every other collider does no damage.
	/// </summary>
	public virtual void OnTriggerEnter ( Collider theCollision  ) {
		if ((theCollision.gameObject).name == "CannonBall1(Clone)" ) {
            ManOfWar.Health  -=1;
        }
        if ((theCollision.gameObject).name == "CannonBall2(Clone)" ) {
            ManOfWar.Health  -=2;
        }
         if ((theCollision.gameObject).name == "CannonBall3(Clone)" ) {
            ManOfWar.Health  -=3;
        }
         if ((theCollision.gameObject).name == "CannonBall4(Clone)" ) {
            ManOfWar.Health  -=4;
        }
         if ((theCollision.gameObject).name == "CannonBall5(Clone)" ) {
            ManOfWar.Health  -=5;
        }
        
     
    }
}
