using UnityEngine;

[System.Serializable]
public class ObjectiveIcon : MonoBehaviour {
	
	public MiniMap Map;
	
	
	/// <summary>
	/// Same viewport mapping as MapIcon but with no null check, so Map must always be assigned.
	/// </summary>
	public virtual void Update () 
	{
		Vector3 v2 = Camera.main.WorldToScreenPoint(Map.Objective);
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
