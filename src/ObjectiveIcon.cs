/*
 * Places this object at the screen fraction of the minimap's Objective point every frame, in the
 * same way MapIcon follows a Transform; Map must be assigned.
 */
using UnityEngine;

[System.Serializable]
public class ObjectiveIcon : MonoBehaviour {
	
	public MiniMap Map;
	
	
	public virtual void Update () 
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint(Map.Objective);
		float viewportX = screenPos.x / Screen.width;
		float viewportY = screenPos.y / Screen.height;

		Vector3 posX = transform.position;
		
		posX.x = viewportX;
		transform.position = posX;
		
		Vector3 posY = transform.position;
		posY.y = viewportY;
		transform.position = posY;
	}
	
}
