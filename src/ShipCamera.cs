/*
 * Moves this camera toward a target transform each physics step. When the target is empty, it
 * looks up the Player-tagged object. With a target named CameraAnim, it eases position and
 * rotation together; otherwise it follows at twice the rate and aims at the target.
 */
using System;
using UnityEngine;

[Serializable]
public class ShipCamera : MonoBehaviour
{
    public Transform target;
    public Transform Cam;

    public virtual void FixedUpdate()
    {
        // Each fixed step without a target starts another FindPlayer, and each of those waits two
        // seconds, so several can be running before the first one assigns a target.
        if (target == null)
        {
            StartCoroutine(FindPlayer());
        }
        else if (target.name == "CameraAnim")
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step; at 0.02 s the camera covers 2%
            // of the remaining gap per step here and 4% in the follow case.
            transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, target.rotation, Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * 2);
            var targetRotation = Quaternion.LookRotation(target.position - new Vector3(Cam.position.x, 2, Cam.position.z));
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 2);
        }
    }

    public virtual System.Collections.IEnumerator FindPlayer()
    {
        yield return new WaitForSeconds(2);
        if (target == null) target = GameObject.FindWithTag("Player").transform;
    }
}
