/*
 * Lets both emitters run for half a second, stops them, then waits three seconds before destroying
 * this object.
 */
using System;
using UnityEngine;

[Serializable]
public class Splash : MonoBehaviour
{
    public ParticleEmitter fountain;
    public ParticleEmitter splash;

    public virtual System.Collections.IEnumerator Start()
    {

        yield return new WaitForSeconds(0.5f);

        fountain.emit = false;
        splash.emit = false;

        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }
}
