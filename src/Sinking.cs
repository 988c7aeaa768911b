/*
 * Sinks Ship a little each frame and then removes this object. Update starts a new Die coroutine
 * every frame. Each Die lowers the ship by 0.02 and nudges its rotation, stops Watersplash after
 * two seconds, and destroys this GameObject three seconds after that.
 */
using System;
using UnityEngine;

[Serializable]
public class Sinking : MonoBehaviour
{
    public GameObject Ship;
    public ParticleEmitter Watersplash;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        StartCoroutine(Die());
    }

    public virtual System.Collections.IEnumerator Die()
    {
        var newPosition = this.Ship.transform.position;
        newPosition.y = this.Ship.transform.position.y - 0.02f;
        this.Ship.transform.position = newPosition;
        var newRotation = this.Ship.transform.rotation;
        // Adds to the raw quaternion x and y components, not to Euler angles.
        newRotation.x = this.Ship.transform.rotation.x + 0.001f;
        this.Ship.transform.rotation = newRotation;
        var newRotation2 = this.Ship.transform.rotation;
        newRotation2.y = this.Ship.transform.rotation.y + 0.001f;
        this.Ship.transform.rotation = newRotation2;
        yield return new WaitForSeconds(2);
        Watersplash.emit = false;
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }
}
