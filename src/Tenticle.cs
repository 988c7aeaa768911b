/*
 * Keeps a tentacle facing the Player-tagged ship and, in Attack, plays a timed emerge sequence
 * before a hit test. Attack moves to the given spot and starts the surface splash, then the water
 * splash. It then slides the particle anchor out along z through 1, 4 and 7, stops both emitters
 * and resets z to 0.
 */
using UnityEngine;
using System.Collections;

public class Tenticle : MonoBehaviour {
	public Transform Player;
	public ShipControl PlayerShip;

	public ParticleEmitter SurfaceSplash;
	public ParticleEmitter WaterSplash;
	public Transform PaticalPos;
	public GameObject Explosion;
	// Update is called once per frame
	void Update () {
		if(Player == null){
		Player = GameObject.FindWithTag("Player").transform;
		PlayerShip = GameObject.FindWithTag("Player").GetComponent<ShipControl>();
		}
		transform.rotation = Quaternion.LookRotation(Player.position - transform.position);
	}
	IEnumerator Attack (Vector3 Position) {
	transform.position  = Position;
		SurfaceSplash.emit = true;
	yield return new WaitForSeconds(1);
		animation.Play();
		WaterSplash.emit = true;
	yield return new WaitForSeconds(1);
		Vector3 particlePos = PaticalPos.localPosition;
		particlePos.z = 1;
		PaticalPos.localPosition = particlePos;
	yield return new WaitForSeconds(.4f);
		particlePos = PaticalPos.localPosition;
		particlePos.z = 4;
		PaticalPos.localPosition = particlePos;
	yield return new WaitForSeconds(.2f);
		particlePos = PaticalPos.localPosition;
		particlePos.z = 7;
		PaticalPos.localPosition = particlePos;
	yield return new WaitForSeconds(.2f);
		SurfaceSplash.emit = false;
		WaterSplash.emit = false;
		particlePos = PaticalPos.localPosition;
		particlePos.z = 0;
		PaticalPos.localPosition = particlePos;
	// Distance is checked only after 2.8 seconds of waits, so a ship that has left the 15-unit
	// radius takes no 30 damage.
	var playerDist = Vector3.Distance(transform.position, Player.position);
		if(playerDist < 15){
		PlayerShip.Health = PlayerShip.Health - 30;
		Instantiate (Explosion, Player.position, Quaternion.identity);
		}
	}
}
