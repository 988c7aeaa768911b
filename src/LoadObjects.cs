/*
 * Loads the named level additively when the Load trigger reports an entry, and on the Remove
 * trigger's exit destroys the object with that same name and unloads unused assets.
 */
using UnityEngine;

[System.Serializable]
public class LoadObjects : MonoBehaviour{

public string Level;
public AreaTrigger Load;
public AreaTrigger Remove;
public bool Loaded;

	// Update is called once per frame
	public virtual void Update () {
		// Loaded keeps repeated loads from starting while enter stays true.
		if(Load.enter && !Loaded ) {
		
		Loaded = true;
		Application.LoadLevelAdditiveAsync(Level);
		
		}
		
		if (Remove.exit && Loaded) {
		
		Loaded = false;
		
		Destroy(GameObject.Find(Level));
		
		Resources.UnloadUnusedAssets();
		
		}
		
	}
}
