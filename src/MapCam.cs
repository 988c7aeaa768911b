using UnityEngine;

[System.Serializable]
public class MapCam : MonoBehaviour
{
	public WorldMap World;
	
	public virtual void FixedUpdate ()
	{
		
		if (World.MapMode) // If in Fullsize Mode
		{
			if (Input.touchCount > 0) // Checks for any screen touch
			{
				foreach (Touch touch in Input.touches)
				{
					var pos = transform.position;
					// The factor of -2 moves the view opposite to the finger at double speed.
					// Bounds are x -400..400 and z -500..300.
					pos.x = Mathf.Clamp( transform.position.x + touch.deltaPosition.x * -2, -400, 400); // Clamps X movement
					pos.z = Mathf.Clamp( transform.position.z + touch.deltaPosition.y * -2, -500, 300); // Clamps y movement
					transform.position = pos;
				}	
			}
		}
		else
		{
			// This searches by tag every physics step and needs a "Player"-tagged object to exist.
			var Player = GameObject.FindWithTag("Player").transform;
			var pos = transform.position;
			pos.x = Player.position.x;
			pos.z = Player.position.z;
			transform.position = pos;
		}
	}
}
