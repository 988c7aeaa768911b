using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class MapIcon : MonoBehaviour {
	
	public Transform Target;
	
	
	/// <summary>
	/// Writes viewport coordinates (0 to 1) into position, which suits GUI elements;
	/// ExecuteInEditMode makes this run in the editor too.
	/// </summary>
	public virtual void Update () {
		if (Target != null)
		{
			Vector3 v2 = Camera.main.WorldToScreenPoint(Target.position);
			float newV1 = v2.x / Screen.width;
			float newV2 = v2.y / Screen.height;
	
			Vector3 x = transform.position;
			
			x.x = newV1;
			transform.position = x;
			
			Vector3 y = transform.position;
			y.y = newV2;
			transform.position = y;
		}
	}
	
}
