/*
 * Holds empty Start and Update methods, so it adds no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class RockPlacer : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
