/*
 * Drives one quest marker on the world map. It shows the quest's saved state from PlayerPrefs,
 * under the key held in Quest, and keeps the icon over its Target on screen. For a quest saved as
 * Comp1 or Comp2, a tap opens a replay dialog. Confirming spawns ReplayQuest and starts the map's
 * ToWorld coroutine.
 */
using UnityEngine;

[System.Serializable]
public class QuestIcon : MonoBehaviour {
	
	
	public Transform Target;
	
	public Transform Bstar;
	public Transform Sstar;
	public Transform Gstar;
	
	public Animation Dialog;
	public GUITexture Okay;
	public GUITexture Cancel;
	public GameObject ReplayQuest;

	public string Quest;
	

	public WorldMap Map;
	public Transform MapCam;
	
	public virtual void Start()
	{
		// A missing key reads as empty, so never-started quests are hidden by zero alpha in the
		// same way as Inactive ones.
		if (PlayerPrefs.GetString(Quest) == "Inactive"
			|| PlayerPrefs.GetString(Quest) == string.Empty) 
		{
			{
				Color faded = guiTexture.color;
				faded.a = 0;
				guiTexture.color = faded;
			}
		}
		

		// The saved CompN value sets N star scales to 0.3: Comp1 shows bronze, Comp2 adds silver,
		// and Comp3 shows all three.
		if (PlayerPrefs.GetString(Quest) == "Comp1") Bstar.localScale = new Vector3 (0.3f,0.3f,0.3f);
		
		if (PlayerPrefs.GetString(Quest) == "Comp2")
		{
			Bstar.localScale = new Vector3 (0.3f,0.3f,0.3f);
			Sstar.localScale = new Vector3 (0.3f,0.3f,0.3f);
		}
		
		if (PlayerPrefs.GetString(Quest) == "Comp3")
		{
			Bstar.localScale = new Vector3 (0.3f,0.3f,0.3f);
			Sstar.localScale = new Vector3 (0.3f,0.3f,0.3f);
			Gstar.localScale = new Vector3 (0.3f,0.3f,0.3f);
		}
	}
	
	public virtual void Update() 
	{
		if (Target != null)
		{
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
		
		
		// Only Comp1 and Comp2 quests react to taps; Comp3 and every other state ignore them.
		if (PlayerPrefs.GetString(Quest) == "Comp1" || PlayerPrefs.GetString(Quest) == "Comp2")
		{
			if (Input.touchCount > 0)
			{
				// moved only covers touches earlier in this frame's list, so a tap opens the
				// dialog if no touch before it in that list has moved.
				bool moved = false;
				foreach (Touch touch in Input.touches)
				{
					if (touch.phase == TouchPhase.Moved) moved = true;
					if (touch.phase == TouchPhase.Ended && !moved && guiTexture.HitTest(touch.position))
						{Dialog.Play("DialogOpen");}
					if (touch.phase == TouchPhase.Began && Okay.HitTest(touch.position))
					{
						if (PlayerPrefs.GetString(Quest) == "Comp1") Instantiate(ReplayQuest, Vector3.zero, Quaternion.identity);
						if (PlayerPrefs.GetString(Quest) == "Comp2") Instantiate(ReplayQuest, Vector3.zero, Quaternion.identity);
						
						Dialog.Play("DialogClose");
						
						// Started on Map, so the coroutine runs on the map's component rather than
						// on this icon.
						Map.StartCoroutine(Map.ToWorld());
					}
					if (touch.phase == TouchPhase.Began && Cancel.HitTest(touch.position))
						{Dialog.Play("DialogClose");}
				}
			}
		}
	}

	
	/// <summary>
	/// Also raises alpha to 0.5, so an icon hidden in Start becomes half visible once its bronze
	/// star is given.
	/// </summary>
	public virtual void Bronze ()
	{
		{
			Color tinted = guiTexture.color;
			tinted.a = 0.5f;
			guiTexture.color = tinted;
		}
		Bstar.localScale = new Vector3 (0.3f,0.3f,0.3f);
	}
	
	public virtual void Silver ()
	{
		Sstar.localScale = new Vector3 (0.3f,0.3f,0.3f);
	}
	
	public virtual void Gold ()
	{
		Gstar.localScale = new Vector3 (0.3f,0.3f,0.3f);
	}
}
