/*
 * When a Player-tagged collider enters, stores Found under the PlayerPrefs key held in SaveString.
 */
using System;
using UnityEngine;

[Serializable]
public class Treasure : MonoBehaviour
{
    public string SaveString;

    public virtual void OnTriggerEnter(Collider theCollision)
    {

        if (theCollision.gameObject.tag == "Player")
            PlayerPrefs.SetString(SaveString, "Found");
    }
}
