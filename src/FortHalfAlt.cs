/*
 * Makes a fort with five cannons fire at a player-tagged object within 30 units. Cannons 1 to 3
 * fire first, then cannons 5 and 4 two seconds later, then two more seconds pass with Reloading
 * still true. A player in range therefore draws five balls every 4 seconds. Numbered cannonball
 * clones entering the trigger lower Health by their digit, and below 1 the fort swaps itself for
 * the Destroyed prefab.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FortHalfAlt : MonoBehaviour
{
    public GameObject player;
    
    public Rigidbody CannonBall;
    
    public Transform Cannon1;
    
    public Transform Cannon2;

    public Transform Cannon3;

    public Transform Cannon4;

    public Transform Cannon5;
    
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
        // Firing is skipped at 30 units or more, during a cycle, or with no player found.
        if (playerDist >= 30 || Reloading || player == null) {
			return;
		}
        StartCoroutine(FireCannons());
    }

    public virtual IEnumerator FireCannons()
    {
        audio.Play();
        Instantiate(this.CannonBall, Cannon1.position + Cannon1.forward * 1.5f, Cannon1.rotation);
        Instantiate(this.CannonBall, Cannon2.position + Cannon2.forward * 1.5f, Cannon2.rotation);
        Instantiate(this.CannonBall, Cannon3.position + Cannon3.forward * 1.5f, Cannon3.rotation);
        // Reloading is set before the first yield, so the next frame's Update sees the cycle as
        // already running.
        Reloading = true;
        yield return new WaitForSeconds(2);
        audio.Play();
        Instantiate(this.CannonBall, Cannon5.position + Cannon5.forward * 1.5f, Cannon5.rotation);
        Instantiate(this.CannonBall, Cannon4.position + Cannon4.forward * 1.5f, Cannon4.rotation);
        yield return new WaitForSeconds(2);
        Reloading = false;
    }

    public virtual void OnTriggerEnter(Collider theCollision)
    {
        // The digit in the clone's name is the damage; for example, CannonBall4 subtracts 4.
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
