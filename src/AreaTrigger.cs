using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Raises enter or exit when the player crosses the trigger, then clears it after a fixed step.
/// </summary>
[Serializable]
public class AreaTrigger : MonoBehaviour
{
    public bool exit;
    public bool enter;

    public virtual IEnumerator OnTriggerEnter(Collider theCollision)
    {

        if (theCollision.gameObject.tag == "Player")
        {
            enter = true;
            // The reset comes a frame later; readers must poll at least that often or they miss
            // the flag.
            yield return null;
            enter = false;
        }
    }

    public virtual IEnumerator OnTriggerExit(Collider theCollision)
    {

        if (theCollision.gameObject.tag == "Player")
        {
            exit = true;
            yield return null;
            exit = false;
        }
    }
}
