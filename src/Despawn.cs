/*
 * Waits Life seconds after the object starts, then destroys the object it is on.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Despawn : MonoBehaviour
{
    public float Life;

    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(Life);
        Destroy(this.gameObject);
    }
}
