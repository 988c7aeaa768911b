/*
 * Sets the render queue of shared materials every frame, in the editor too; a shared material is
 * an asset, so every object using it changes.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class RenderQueue : MonoBehaviour {
	public int queue = 3000;
	public bool applyToChildren = false;

	
	public virtual void Update () {
		if(!renderer || !renderer.sharedMaterial || applyToChildren){

			// With applyToChildren set, only direct children get the queue, and this object's own
			// material is never set.
			if(applyToChildren){
				foreach(Transform go in transform)
				{
					go.renderer.sharedMaterial.renderQueue = queue;
				}
			}else{
				print("No renderer found on this GameObject. Check the applyToChildren box to apply settings to children");
			}
		}else{
			renderer.sharedMaterial.renderQueue = queue;
		}
	}
}
