/*
 * Raises enter or exit for one frame when an object named EnemyShip crosses this trigger, matching
 * by name rather than by tag: each coroutine sets its flag, yields a frame, then clears it.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyAreaTrigger : MonoBehaviour
{
    public bool exit;
    public bool enter;

    public virtual IEnumerator OnTriggerEnter(Collider theCollision)
    {

        if (theCollision.gameObject.name == "EnemyShip")
        {
            enter = true;
            yield return null;
            enter = false;
        }
    }

    public virtual IEnumerator OnTriggerExit(Collider theCollision)
    {

        if (theCollision.gameObject.name == "EnemyShip")
        {
            exit = true;
            yield return null;
            exit = false;
        }
    }
}
