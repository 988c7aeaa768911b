/*
 * Fires cannons 1 to 8 one at a time, half a second apart, at a player-tagged object within 30
 * units, and plays the sound on each shot. Reloading is raised before the first shot and lowered
 * after the eighth shot's wait. One sweep therefore lasts 4 seconds, and the next can begin in the
 * following frame. Trigger hits from numbered cannonball clones lower Health by their number, and
 * below 1 the Destroyed prefab replaces the fort.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FortWave : MonoBehaviour
{
    public GameObject player;
    
    public Rigidbody CannonBall;
    
    public Transform Cannon1;
    
    public Transform Cannon2;
    
    public Transform Cannon3;
    
    public Transform Cannon4;
    
    public Transform Cannon5;
    
    public Transform Cannon6;
    
    public Transform Cannon7;
    
    public Transform Cannon8;
    
    public bool Reloading;
    
    public int Health;

    public GameObject Destroyed;
    // Update is called once per frame
    public virtual void Update()
    {
        if (player == null) {
			player = GameObject.FindWithTag("Player");
		}
        float playerDist = 0.0f;
        if (player != null) {
			playerDist = Vector3.Distance(transform.position, player.transform.position);
		}
        // Firing is skipped at 30 units or more, while a sweep is running, or with no player
        // found.
        if (playerDist >= 30 || Reloading || player == null) {
			return;
		}
        StartCoroutine(FireCannons());
    }

    public virtual IEnumerator FireCannons()
    {
        // Reloading is raised before any yield, so the next Update cannot start a second sweep
        // alongside this one.
        Reloading = true;
        Instantiate(this.CannonBall, Cannon1.position + Cannon1.forward * 1.5f, Cannon1.rotation);
        // Play restarts the source's clip, so each shot cuts off the previous sound if the clip
        // runs longer than half a second.
        audio.Play();
        yield return new WaitForSeconds(.5f);
        Instantiate(this.CannonBall, Cannon2.position + Cannon2.forward * 1.5f, Cannon2.rotation);
        audio.Play();
        yield return new WaitForSeconds(.5f);
        Instantiate(this.CannonBall, Cannon3.position + Cannon3.forward * 1.5f, Cannon3.rotation);
        audio.Play();
        yield return new WaitForSeconds(.5f);
        Instantiate(this.CannonBall, Cannon4.position + Cannon4.forward * 1.5f, Cannon4.rotation);
        audio.Play();
        yield return new WaitForSeconds(.5f);
        Instantiate(this.CannonBall, Cannon5.position + Cannon5.forward * 1.5f, Cannon5.rotation);
        audio.Play();
        yield return new WaitForSeconds(.5f);
        Instantiate(this.CannonBall, Cannon6.position + Cannon6.forward * 1.5f, Cannon6.rotation);
        audio.Play();
        yield return new WaitForSeconds(.5f);
        Instantiate(this.CannonBall, Cannon7.position + Cannon7.forward * 1.5f, Cannon7.rotation);
        audio.Play();
        yield return new WaitForSeconds(.5f);
        Instantiate(this.CannonBall, Cannon8.position + Cannon8.forward * 1.5f, Cannon8.rotation);
        audio.Play();
        yield return new WaitForSeconds(.5f);
        Reloading = false;
    }

    public virtual void OnTriggerEnter(Collider theCollision)
    {
        // The digit in the clone's name sets the damage; for example, CannonBall5 subtracts 5. A
        // fort with Health 5 falls to 0 from a single such hit.
        if (theCollision.gameObject.name == "CannonBall1(Clone)") {
			Health--;
		}
        if (theCollision.gameObject.name == "CannonBall2(Clone)") {
			Health -= 2;
		}
        if (theCollision.gameObject.name == "CannonBall3(Clone)") {
			Health -= 3;
		}
        if (theCollision.gameObject.name == "CannonBall4(Clone)") {
			Health -= 4;
		}
        if (theCollision.gameObject.name == "CannonBall5(Clone)") {
			Health -= 5;
		}
        if (Health < 1) {
			Instantiate(Destroyed, transform.position, transform.rotation);
			Destroy(gameObject);
		}
    }
}
