/*
 * Marks the player's entry into a trigger zone. The collider turns on only after the open
 * animation finishes, and enter stays true for one frame before the close animation plays.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class QuestTrigger : MonoBehaviour
{
    public bool exit;

    public bool enter;

    public bool active;

    public virtual IEnumerator Start()
    {
        animation.Play("QuestTriggerOpen");
        yield return new WaitForSeconds(animation["QuestTriggerOpen"].length);

        animation.Play("QuestTrigger");
        this.collider.enabled = true;
    }

    public virtual IEnumerator OnTriggerEnter(Collider theCollision)
    {
        if (theCollision.gameObject.tag == "Player")
        {
            this.enter = true;
 
            yield return null;

            this.enter = false;
            animation.Play("QuestTriggerClose");
        }
    }
}
