using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the Kraken fight for Quest5 and Quest5Replay: the tentacles strike, the Kraken surfaces and
/// roars, and each cannonball hit while it is up takes one Health, until Defeat.
/// </summary>
public class KrakenBoss : MonoBehaviour {
	public Kraken Kraken;
	public KrakenCollision Hit;
	public Tenticle[] Tenticles;
	public int Health;
	public bool Defeat;

	public IEnumerator Fight () {
	yield return Kraken.StartCoroutine(Kraken.Encounter());
		while(Health > 0){
		// The first tentacle strikes where the player is, the others 20 units apart beside it,
		// so a player who stays put is struck once a round.
		Vector3 target = GameObject.FindWithTag("Player").transform.position;
			for(int i = 0; i < Tenticles.Length; i++)
			Tenticles[i].StartCoroutine("Attack", target + new Vector3(20 * i, 0, 0));
		// Hits taken while submerged do not count.
		Hit.hit = false;
	yield return Kraken.StartCoroutine(Kraken.Roar());
		// Up for three plays of the Roar clip; KrakenCollision never clears its flag, so it is
		// cleared here once counted.
			for(float up = 0; up < Kraken.animation["Roar"].length * 3 && Health > 0; up += Time.deltaTime){
				if(Hit.hit){
				Health--;
				Hit.hit = false;
				}
	yield return null;
			}
			if(Health > 0)
	yield return Kraken.StartCoroutine(Kraken.Dive());
		}
	Kraken.Die();
	Defeat = true;
	}
}
