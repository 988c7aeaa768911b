/*
 * Runs the opening tutorial as one coroutine, and only while the "Quest0" player preference is
 * empty. It locks the HUD and joystick, shows the intro through a camera target and an animated
 * ship, and then moves on step by step. Each step waits for a button, message or trigger flag,
 * polling once per frame. When it finishes, it records progress, spawns the Quest1 object and
 * destroys itself.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Quest0 : MonoBehaviour
{
	public MiniMap Map;
	public ShipCamera Cam;
	public Gui Hud;
	public FloatingJoystick Joystick;
	public MusicMan Music;
	public AudioSource OceanSound;
	public Button StartButton;
	public Animation NavMsg;
	public Message WelcomeMsg;
	public Message MapMsg;
	public Message SaveMsg;
	public Message SanPedroMsg;
	public Transform CamTarget;
	public Transform PlayerAnim;
	public AreaTrigger NavArea;
	public QuestTrigger QuestTrigger;
	public GameObject Quest1;

	public virtual IEnumerator Start()
	{
		Joystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
		Cam = GameObject.Find("CameraPivot").GetComponent<ShipCamera>();
		Map = GameObject.Find("Map").GetComponent<MiniMap>();
		Hud = GameObject.Find("GUI").GetComponent<Gui>();
		Music = GameObject.Find("Music").GetComponent<MusicMan>();

		// When the key already holds a value, the coroutine ends at once and this object stays in
		// the scene with nothing started.
		if (PlayerPrefs.GetString("Quest0") == string.Empty)
		{
			Map.Objective = new Vector3(68, 11f, -196f);

			Hud.Disable();
			Joystick.Disable();
			Cam.target = CamTarget;
			// The ship follows PlayerAnim while Animate is true, and Animate is cleared only after
			// the welcome message is confirmed.
			GameObject.FindWithTag("Player").GetComponent<ShipControl>().AnimationTarget = PlayerAnim;
			GameObject.FindWithTag("Player").GetComponent<ShipControl>().Animate = true;
			OceanSound.Play();
			animation.Play("PreIntro");

			while (!StartButton.Hit)
				yield return null;

			Music.StartCoroutine(Music.PlayIntro());
			animation.Play("Intro");
			// Waits for the full clip length so that the camera switches to the player only after
			// the intro shot ends.
			yield return new WaitForSeconds(animation["Intro"].length);
			Cam.target = GameObject.FindWithTag("Player").transform;
			Hud.FadeIn();
			WelcomeMsg.Open();
			
			while (!WelcomeMsg.Okay)
				yield return null;
			
			NavMsg.Play("MessageOpen");
			Joystick.enabled = true;
			GameObject.FindWithTag("Player").GetComponent<ShipControl>().Animate = false;
			while (!NavArea.exit)
				yield return null;
			
			NavMsg.Play("MessageClose");
			yield return new WaitForSeconds(2);
			Joystick.Disable();
			MapMsg.Open();
			
			while (!MapMsg.Okay)
				yield return null;
			
			Joystick.enabled = true;

			while (!QuestTrigger.enter)
				yield return null;

			Cam.target = GameObject.Find("SavePoint1").transform;
			Joystick.Disable();
			SaveMsg.Open();

			while (!SaveMsg.Okay)
				yield return null;

			yield return new WaitForSeconds(1);
			Cam.target = GameObject.FindWithTag("Player").transform;
			yield return new WaitForSeconds(1);
			SanPedroMsg.Open();
			
			while (!SanPedroMsg.Okay)
				yield return null;
			
			Joystick.enabled = true;
			// Writes progress before spawning Quest1 and destroying this object, so a later load
			// skips this tutorial.
			PlayerPrefs.SetString("Quest0", "Comp");
			PlayerPrefs.SetString("Quest1", "Active");
			Object.Instantiate(Quest1, Vector3.zero, Quaternion.identity);
			Object.Destroy(gameObject);
		}
	}
}
