/*
 * Turns this object each frame so that its forward axis points at Cam.
 */
using System;
using UnityEngine;

[Serializable]
public class SpeechBubbleOld : MonoBehaviour
{
    public Transform Cam;

    public virtual void Update()
    {
        transform.LookAt(Cam);
    }
}
