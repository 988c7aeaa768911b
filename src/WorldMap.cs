using UnityEngine;
using System.Collections;

[System.Serializable]
public class WorldMap : MonoBehaviour {

	public LayerMask WorldLayers;
	public LayerMask MapLayers;
	public ShipCamera Cam;
	public Transform CamTarget;
	public bool MapMode;
	public Button MapButton;
	public Animation Gui;
	
	public virtual void Update () {
	
	if (MapButton.Hit && !MapMode) ToMap();
	// Both checks read Hit. ToMap clears Hit first, so only one branch runs per press.
	if (MapButton.Hit && MapMode) StartCoroutine(ToWorld());
	}
	
	public virtual void ToMap () {
	
	MapButton.Hit = false;
	Cam.target = CamTarget;
	Camera.main.cullingMask = MapLayers;
	MapMode = true;
	Gui.Play("GuiFadeOut");
	}
	
	
	/// <summary>
	/// The culling mask switches back only after the one-second wait, once the GUI fade-in has had
	/// time to play, unless the map was opened again meanwhile.
	/// </summary>
	public virtual IEnumerator ToWorld () {
	
	MapButton.Hit = false;
	Cam.target = GameObject.FindWithTag("Player").transform;
	MapMode = false;
	Gui.Play("GuiFadeIn");
	yield return new WaitForSeconds(1);
	if (!MapMode) Camera.main.cullingMask = WorldLayers;
	
	}
}
