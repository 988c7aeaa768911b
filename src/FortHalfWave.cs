/*
 * Makes a fort sweep single shots across four cannons in the order 1, 2, 3, 4, 3, 2, one every
 * half second, while a player-tagged object is within 30 units. Reloading is set at the start of
 * the sweep and cleared after the last half-second wait. Each cycle therefore lasts 3 seconds, and
 * Update never overlaps two. Hits from numbered cannonball clones lower Health by their digit, and
 * below 1 the Destroyed prefab takes the fort's place.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FortHalfWave : MonoBehaviour
{
    public GameObject player;
    
    public Rigidbody CannonBall;
    
    public Transform Cannon1;
    
    public Transform Cannon2;
    
    public Transform Cannon3;
    
    public Transform Cannon4;
    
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
        if (playerDist >= 30 || Reloading || player == null) {
			return;
		}
        StartCoroutine(FireCannons());
    }

    public virtual IEnumerator FireCannons()
    {
        // Reloading is set before any yield, so the next frame's Update does not start another
        // sweep.
        Reloading = true;
        Instantiate(this.CannonBall, Cannon1.position + Cannon1.forward * 1.5f, Cannon1.rotation);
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
        yield return new WaitForSeconds(0.5f);
        // The sweep returns through cannons 3 and 2, so those two fire twice per cycle and cannons
        // 1 and 4 fire once.
        Instantiate(this.CannonBall, Cannon3.position + Cannon3.forward * 1.5f, Cannon3.rotation);
        audio.Play();
        yield return new WaitForSeconds(.5f);
        Instantiate(this.CannonBall, Cannon2.position + Cannon2.forward * 1.5f, Cannon2.rotation);
        audio.Play();
        yield return new WaitForSeconds(.5f);
        Reloading = false;
    }

    public virtual void OnTriggerEnter(Collider theCollision)
    {
        // For example, a CannonBall2 clone subtracts 2. A Health of 3 survives one such hit and
        // falls to -1 on the second, which destroys the fort.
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
