/*
 * Counts cannonball hits on a ship hull. When an object named exactly CannonBall(Clone) enters
 * this trigger, every ship reference assigned here loses one Health, and null references are
 * skipped.
 */
using UnityEngine;

[System.Serializable]
public class HullCollision2 : MonoBehaviour
{

	public AztecScout AzScout;
	public AztecFrigate AzFrigate;

	public EnemyShipScout Scout;
	public EnemyShipFrigate Frigate;
	public EnemyShipDestroyer Destroyer;
	public EnemyShipCruiser Cruiser;
	public EnemyShipManOfWar ManofWar;

	public int Dammage;

	public virtual void OnTriggerEnter(Collider theCollision)
	{
		// The exact name match means only clones of a prefab named CannonBall count.
		if (theCollision.gameObject.name == "CannonBall(Clone)")
		{
			if (AzScout != null) AzScout.Health -= 1;
			if (AzFrigate != null) AzFrigate.Health -= 1;
			if (Scout != null) Scout.Health -= 1;
			if (Frigate != null) Frigate.Health -= 1;
			if (Destroyer != null) Destroyer.Health -= 1;
			if (Cruiser != null) Cruiser.Health -= 1;
			if (ManofWar != null) ManofWar.Health -= 1;
		}
	}
}
