/*
 * A Unity component that stages a sea monster's scripted appearances. While alive it turns to face
 * the player each frame. Coroutines switch three splash emitters, play named clips on its own
 * Animation and on camera animations, and move the sphere collider's center up or down. Roar and
 * Dive share the Diving flag, so a Dive that starts during Roar's wait cancels the roar clip.
 */
using UnityEngine;

[System.Serializable]
public class Kraken : MonoBehaviour {
    public Transform Player;
    public SphereCollider Col;
    public ParticleEmitter SurfaceSplash1;
    public ParticleEmitter SurfaceSplash2;
    public ParticleEmitter SurfaceSplash3;
    public Animation KrakenCam;
    public Animation CameraShake;
    public bool Alive;
    public bool Diving;

    // Use this for initialization
    public virtual void Start() {
        // Takes the Animation on the object named "Camera". Encounter uses it for the shake.
        CameraShake = GameObject.Find("Camera").GetComponent<Animation>();
    }

    // Update is called once per frame
    public virtual void Update() {
        // The player is found by tag only when none was assigned.
        if (Player == null) Player = GameObject.FindWithTag("Player").transform;
        // Aims the whole rotation, pitch included, along the line from the kraken to the player.
        if (Alive) transform.rotation = Quaternion.LookRotation(Player.position - transform.position);
    }

    public virtual System.Collections.IEnumerator Encounter() {
        SurfaceSplash1.emit = true;
        SurfaceSplash2.emit = true;
        SurfaceSplash3.emit = true;
        yield return new WaitForSeconds(2);
        animation.Play("Surface");
        KrakenCam.Play();
        yield return new WaitForSeconds(animation["Surface"].length);
        animation.Play("Roar");
        CameraShake.Play();
        // Holds the shake for three roar lengths, so a 2-second clip gives 6 seconds.
        yield return new WaitForSeconds(animation["Roar"].length * 3);
        CameraShake.Stop();
        animation.Play("Dive");
        SurfaceSplash1.emit = false;
        SurfaceSplash2.emit = false;
        SurfaceSplash3.emit = false;
    }

    public virtual System.Collections.IEnumerator Roar() {
        SurfaceSplash1.emit = true;
        SurfaceSplash2.emit = true;
        SurfaceSplash3.emit = true;
        yield return new WaitForSeconds(4);
        // A local center height of 0 marks the surfaced pose. Dive sets it to -5.
        int surfaceHeight = 0;
        Vector3 newCenter = Col.center;
        newCenter.y = surfaceHeight;
        Col.center = newCenter;
        animation.Play("Surface");
        yield return new WaitForSeconds(animation["Surface"].length);
        // Skipped if Dive set Diving during the wait above.
        if (!Diving) animation.Play("Roar");
    }

    public virtual System.Collections.IEnumerator Dive() {
        Diving = true;
        animation.Play("Dive");
        SurfaceSplash1.emit = false;
        SurfaceSplash2.emit = false;
        SurfaceSplash3.emit = false;
        int diveHeight = -5;
        Vector3 newCenter = Col.center;
        newCenter.y = diveHeight;
        Col.center = newCenter;
        yield return new WaitForSeconds(animation["Dive"].length);
        Diving = false;
    }

    public virtual void Die() {
        Alive = false;
        // Setting Diving also stops a pending Roar from playing its clip.
        Diving = true;
        animation.Play("Die");
        SurfaceSplash1.emit = false;
        SurfaceSplash2.emit = false;
        SurfaceSplash3.emit = false;
    }

    public Kraken() {
        // Starts alive so Update turns toward the player from the first frame.
        Alive = true;
    }
}
