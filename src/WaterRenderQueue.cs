/*
 * Sets the render queue at Start on the shared material of this object's renderer, or of each
 * direct child when applyToChildren is on; ExecuteInEditMode makes this run in the editor too.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class WaterRenderQueue : MonoBehaviour
{
    public int queue;
    public bool applyToChildren;

    public WaterRenderQueue()
    {
        queue = 3000;
    }

    public virtual void Start()
    {
        SetQueue();
    }

    public virtual void SetQueue()
    {
        // applyToChildren takes priority; without it, if there is no renderer or material, only a
        // message is printed.
        if (!renderer || !renderer.sharedMaterial || applyToChildren)
            if (applyToChildren)
            {
                foreach (Transform item in transform)
                {
                    // Changes the shared material asset, so every renderer using it gets this
                    // queue.
                    item.renderer.sharedMaterial.renderQueue = queue;
                }
            }
            else
            {
                print("No renderer found on this GameObject. Check the applyToChildren box to apply settings to children");
            }
        else
        {
            renderer.sharedMaterial.renderQueue = queue;
        }
    }
}
