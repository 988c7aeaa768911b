using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the tutorial only while PlayerPrefs holds no "Quest0" value; once the sequence finishes it
/// stores "Comp", so later loads skip the whole coroutine.
/// </summary>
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
		// References are looked up by scene name at start, so renaming Joystick, CameraPivot, Map,
		// GUI or Music objects breaks this quest with a null reference.
		Joystick = (FloatingJoystick)GameObject.Find("Joystick").GetComponent(typeof(FloatingJoystick));
		Cam = (ShipCamera)GameObject.Find("CameraPivot").GetComponent(typeof(ShipCamera));
		Map = (MiniMap)GameObject.Find("Map").GetComponent(typeof(MiniMap));
		Hud = (Gui)GameObject.Find("GUI").GetComponent(typeof(Gui));
		Music = (MusicMan)GameObject.Find("Music").GetComponent(typeof(MusicMan));

		if (PlayerPrefs.GetString("Quest0") == string.Empty)
		{
			Map.Objective = new Vector3(68, 11f, -196f);

			Hud.Disable();
			Joystick.Disable();
			Cam.target = CamTarget;
			(
				(ShipControl)GameObject.FindWithTag("Player").GetComponent(typeof(ShipControl))
				).AnimationTarget = PlayerAnim;
			((ShipControl)GameObject.FindWithTag("Player").GetComponent(typeof(ShipControl))).Animate = true;
			OceanSound.Play();
			animation.Play("PreIntro");

			// Each wait loop polls a flag once per frame; the flags are never reset here, so each
			// step relies on the object starting unset.
			while (!StartButton.Hit)
				yield return null;

			Music.StartCoroutine_Auto(Music.PlayIntro());
			animation.Play("Intro");
			// Waits the clip length so the camera switches to the player only after the intro
			// animation ends.
			yield return new WaitForSeconds(animation["Intro"].length);
			Cam.target = (Transform)GameObject.FindWithTag("Player").GetComponent(typeof(Transform));
			Hud.FadeIn();
			WelcomeMsg.Open();
			
			while (!WelcomeMsg.Okay)
				yield return null;
			
			NavMsg.Play("MessageOpen");
			Joystick.enabled = true;
			((ShipControl)GameObject.FindWithTag("Player").GetComponent(typeof(ShipControl))).Animate = false;
			while (!NavArea.exit)
				yield return null;
			
			NavMsg.Play("MessageClose");
			yield return new WaitForSeconds(2);
			// Input is blocked while each message is open so the ship cannot drift during reading.
			Joystick.Disable();
			MapMsg.Open();
			
			while (!MapMsg.Okay)
				yield return null;
			
			Joystick.enabled = true;

			while (!QuestTrigger.enter)
				yield return null;

			Cam.target = (Transform)GameObject.Find("SavePoint1").GetComponent(typeof(Transform));
			Joystick.Disable();
			SaveMsg.Open();

			while (!SaveMsg.Okay)
				yield return null;

			yield return new WaitForSeconds(1);
			Cam.target = (Transform)GameObject.FindWithTag("Player").GetComponent(typeof(Transform));
			yield return new WaitForSeconds(1);
			SanPedroMsg.Open();
			
			while (!SanPedroMsg.Okay)
				yield return null;
			
			Joystick.enabled = true;
			// Progress is saved before spawning the next quest; Quest1 is instantiated at the
			// origin and this object destroys itself so the sequence cannot rerun.
			PlayerPrefs.SetString("Quest0", "Comp");
			PlayerPrefs.SetString("Quest1", "Active");
			Object.Instantiate(Quest1, Vector3.zero, Quaternion.identity);
			Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
