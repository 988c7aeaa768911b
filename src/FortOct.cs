/*
 * Fires two volleys at a player-tagged object within 30 units: cannons 1 to 4, then 5 to 8 after 2
 * seconds, then 2 more seconds with Reloading held true. It takes damage only from clones of a
 * prefab named "CannonBall", one point per hit. When Health drops below 1, the Destroyed prefab
 * replaces it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FortOct : MonoBehaviour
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
        Instantiate(this.CannonBall, Cannon4.position + Cannon4.forward * 1.5f, Cannon4.rotation);
        // Reloading is set before the first yield, so Update cannot start a second cycle in the
        // next frame.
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
        // Only this exact name counts, so numbered cannonball clones pass through with no effect.
        // With Health 3, the third hit brings it to 0 and destroys the fort.
        if (theCollision.gameObject.name != "CannonBall(Clone)") {
			return;
		}
        --Health;
        if (Health >= 1) {
			return;
		}
        Instantiate(Destroyed, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
