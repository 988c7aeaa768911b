/*
 * Fires all four cannons at once at a player-tagged object within 30 units, then holds Reloading
 * for 2 seconds, so the volley repeats every 2 seconds. Each trigger hit from a
 * "CannonBall(Clone)" costs one Health point. Below 1, the Destroyed prefab replaces the fort.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FortQuad : MonoBehaviour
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
        audio.Play();
        Instantiate(this.CannonBall, Cannon1.position + Cannon1.forward * 1.5f, Cannon1.rotation);
        Instantiate(this.CannonBall, Cannon2.position + Cannon2.forward * 1.5f, Cannon2.rotation);
        Instantiate(this.CannonBall, Cannon3.position + Cannon3.forward * 1.5f, Cannon3.rotation);
        Instantiate(this.CannonBall, Cannon4.position + Cannon4.forward * 1.5f, Cannon4.rotation);
        // Reloading is set in the frame the coroutine starts, before the yield, so Update does not
        // begin a second volley.
        Reloading = true;
        yield return new WaitForSeconds(2);
        Reloading = false;
    }

    public virtual void OnTriggerEnter(Collider theCollision)
    {
        // Any other name is ignored. With Health 2, two hits destroy the fort.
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
