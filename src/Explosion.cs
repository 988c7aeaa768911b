/*
 * Stops the emitter after 0.2 seconds, then destroys the object 3 seconds later, so particles
 * already emitted can finish.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Explosion : MonoBehaviour {

public ParticleEmitter Particles;

public virtual IEnumerator Start () {

yield return new WaitForSeconds(0.2f);

Particles.emit = false;
yield return new WaitForSeconds(3);

Destroy(gameObject);
}
}
