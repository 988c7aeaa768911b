/*
 * Keeps this object placed over a world Transform on screen, every frame and also in the editor.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class MapIcon : MonoBehaviour {
	
	public Transform Target;
	
	
	public virtual void Update () {
		if (Target != null)
		{
			// Dividing the pixel position by the screen size gives 0–1 fractions, e.g. pixel (480,
			// 320) on a 960×640 screen becomes (0.5, 0.5); z is left unchanged.
			Vector3 screenPos = Camera.main.WorldToScreenPoint(Target.position);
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
	
}
