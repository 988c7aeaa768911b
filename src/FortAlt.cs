/*
 * Makes a fort fire at a player-tagged object within 30 units in two alternating volleys: cannons
 * 1 to 4, then 5 to 8 two seconds later, then a 2-second pause, so one cycle takes 4 seconds.
 * Update starts FireCannons only while Reloading is false, and the coroutine holds it true for the
 * whole cycle. Trigger hits from numbered cannonball clones cut Health, and below 1 the Destroyed
 * prefab replaces the fort.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FortAlt : MonoBehaviour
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
        // Firing is skipped this frame at a distance of 30 or more, during a running cycle, or
        // when no player has been found.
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
        Instantiate(this.CannonBall, Cannon4.position + Cannon4.forward * 1.5f, Cannon4.rotation);
        // Reloading is set before the first yield, in the frame the coroutine starts, so the next
        // Update cannot start a second cycle.
        Reloading = true;
        yield return new WaitForSeconds(2);
        audio.Play();
        Instantiate(this.CannonBall, Cannon5.position + Cannon5.forward * 1.5f, Cannon5.rotation);
        Instantiate(this.CannonBall, Cannon6.position + Cannon6.forward * 1.5f, Cannon6.rotation);
        Instantiate(this.CannonBall, Cannon7.position + Cannon7.forward * 1.5f, Cannon7.rotation);
        Instantiate(this.CannonBall, Cannon8.position + Cannon8.forward * 1.5f, Cannon8.rotation);
        yield return new WaitForSeconds(2);
        Reloading = false;
    }

    public virtual void OnTriggerEnter(Collider theCollision)
    {
        // Instantiate adds "(Clone)" to the prefab name, so the digit in the name sets the damage;
        // for example, CannonBall3 takes 3. With Health 5, a CannonBall3 hit and then a
        // CannonBall2 hit leave 0 and destroy the fort. Other names change nothing.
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
