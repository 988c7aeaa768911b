/*
 * Plays an opening tutorial that fades GUITexture alpha, and sometimes scale, by a fixed step each
 * frame, so every fade lasts a number of frames rather than a number of seconds. Start fades in a
 * prompt, and Update watches button and area flags to launch Intro and MinimapTutorial.
 * MinimapTutorial then starts GotoLighthouse. The MinimapTutStart flag, set at the end of Intro
 * and cleared by Update, links the navigation step to the map tutorial.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Quest0old : MonoBehaviour
{
	public GUITexture Fade;
	public Renderer Text;
	public GUITexture Okay;
	public Button OkayButton;
	public AudioSource OceanSound;
	public AudioSource IntroMusic;
	public GameObject Player;
	public ShipControl Control;
	public ShipCamera FollowCam;
	public Animation GuiFadeIn;
	public GameObject Welcome;
	public GameObject NavTut;
	public GameObject MapTut;
	public Message SaveTut;
	public Message SanPedro;
	public GUITexture MessageOkay;
	public Button MessageOkayButton;
	public AreaTrigger NavArea;
	/// <summary>
	/// Set by Intro once steering is unlocked, and cleared by Update when it starts
	/// MinimapTutorial, so that coroutine starts once per setting.
	/// </summary>
	public bool MinimapTutStart;
	public Checkpoint lighthouse0;
	public FloatingJoystick Joystick;

	public virtual IEnumerator Start()
	{
		yield return null;

		// The intro plays only when CurrentQuest is "Quest0" or has not been set yet.
		if (PlayerPrefs.GetString("CurrentQuest") == "Quest0"
		    || PlayerPrefs.GetString("CurrentQuest") == string.Empty)
		{
			// Fade starts half transparent; at 0.002 per frame it reaches zero after about 250
			// frames.
			float alpha = 0.5f;
			Color color = Fade.color;
			color.a = alpha;
			Fade.color = color;
			OceanSound.Play();
			yield return new WaitForSeconds(3);

			while (Fade.color.a > 0)
			{
				alpha = Fade.color.a - 0.002f;
				color = Fade.color;
				color.a = alpha;
				Fade.color = color;
				yield return null;
			}
			Fade.enabled = false;

			while (Text.material.color.a < 1)
			{
				alpha = Text.material.color.a + 0.005f;
				Color color2 = Text.material.color;
				color2.a = alpha;
				Text.material.color = color2;
				yield return null;
			}
			Okay.enabled = true;

			// Okay rises by 0.01 per frame to half opacity, and only then is its button enabled.
			while (Okay.color.a < 0.5f)
			{
				alpha = Okay.color.a + 0.01f;
				color = Okay.color;
				color.a = alpha;
				Okay.color = color;
				yield return null;
			}
			OkayButton.enabled = true;
		}
	}

	public virtual void Update()
	{
		// Hit is cleared here so that this branch does not start Intro again on the next frame
		// while the flag stays set.
		if (OkayButton.Hit)
		{
			StartCoroutine(Intro());
			OkayButton.Hit = false;
			OkayButton.enabled = false;
		}

		// Both conditions are needed, because NavArea.exit alone could be true before Intro has
		// unlocked steering.
		if (NavArea.exit && MinimapTutStart)
		{
			StartCoroutine(MinimapTutorial());
			MinimapTutStart = false;
		}
	}

	public virtual IEnumerator GotoLighthouse()
	{
		// MapTut shrinks by 0.008 per axis each frame while fading at 0.02, and MessageOkay fades
		// at 0.04, so the button graphic disappears first.
		while (MapTut.guiTexture.color.a > 0)
		{
			float alpha = MapTut.guiTexture.color.a - 0.02f;
			Color color = MapTut.guiTexture.color;
			color.a = alpha;
			MapTut.guiTexture.color = color;
			MapTut.transform.localScale = MapTut.transform.localScale - new Vector3(0.008f, 0.008f, 0);
			alpha = MessageOkay.color.a - 0.04f;
			Color color2 = MessageOkay.color;
			color2.a = alpha;
			MessageOkay.color = color2;
			yield return null;
		}

		Joystick.enabled = true;
		MapTut.guiTexture.enabled = false;
		MessageOkay.enabled = false;

		while (!lighthouse0.hit)
			yield return null;

		// The camera frames Startpoint while the save message is open, then returns to the spawned
		// ship, which it finds by its clone name.
		FollowCam.target = GameObject.Find("Startpoint").transform;
		Joystick.Disable();
		SaveTut.Open();
		
		while (!SaveTut.Okay)
			yield return null;

		yield return new WaitForSeconds(1);
		FollowCam.target = GameObject.Find("PlayerShip(Clone)").transform;
		yield return new WaitForSeconds(1);
		SanPedro.Open();

		while (!SanPedro.Okay)
			yield return null;

		Joystick.enabled = true;
	}

	public virtual IEnumerator MinimapTutorial()
	{
		while (NavTut.guiTexture.color.a > 0)
		{
			float alpha = NavTut.guiTexture.color.a - 0.02f;
			Color color = NavTut.guiTexture.color;
			color.a = alpha;
			NavTut.guiTexture.color = color;
			NavTut.transform.localScale = NavTut.transform.localScale
			                              - new Vector3(0.008f, 0.008f, 0);

			yield return null;
		}
		NavTut.guiTexture.enabled = false;
		yield return new WaitForSeconds(2);
		Joystick.Disable();
		// The scale is reset before the grow-in. If alpha starts at 0, the 0.02 step takes 25
		// frames, which adds 0.2 and ends near 0.6 by 0.7.
		MapTut.transform.localScale = new Vector3(0.4f, 0.5f, 1);
		MapTut.guiTexture.enabled = true;

		while (MapTut.guiTexture.color.a < 0.5f)
		{
			float alpha = MapTut.guiTexture.color.a + 0.02f;
			Color color = MapTut.guiTexture.color;
			color.a = alpha;
			MapTut.guiTexture.color = color;
			MapTut.transform.localScale = MapTut.transform.localScale
			                              + new Vector3(0.008f, 0.008f, 0);

			yield return null;
		}
		MessageOkay.enabled = true;

		while (MessageOkay.color.a < 0.5f)
		{
			float alpha = MessageOkay.color.a + 0.02f;
			Color color = MessageOkay.color;
			color.a = alpha;
			MessageOkay.color = color;
			yield return null;
		}
		MessageOkayButton.enabled = true;

		while (!MessageOkayButton.Hit)
			yield return null;

		// GotoLighthouse runs as its own coroutine, so this one ends right after disabling the
		// button.
		StartCoroutine(GotoLighthouse());
		MessageOkayButton.enabled = false;
	}

	public virtual IEnumerator Intro()
	{
		IntroMusic.Play();
		yield return new WaitForSeconds(1);

		while (Okay.color.a > 0)
		{
			float alpha = Okay.color.a - 0.005f;
			Color color = Okay.color;
			color.a = alpha;
			Okay.color = color;
			yield return null;
		}
		Okay.enabled = false;
		yield return new WaitForSeconds(1);
		animation.Play("Intro");

		// Volume drops by 0.01 per frame; from full volume this takes 100 frames.
		while (OceanSound.volume > 0)
		{
			OceanSound.volume = OceanSound.volume - 0.01f;
			yield return null;
		}
		yield return new WaitForSeconds(3);

		// For 390 frames the player turns toward the fixed point and is pushed forward with force
		// 4, except on frames when it is within 3 units of that point.
		for (int i = 0; i < 390; i++)
		{
			if (!(Vector3.Distance(Player.transform.position, new Vector3(40, 2.1f, -291)) <= 3.0f))
			{
				Player.transform.LookAt(new Vector3(40, 2.1f, -291));
				Player.rigidbody.AddRelativeForce(Vector3.forward * 4);
			}

			yield return null;
		}

		// Camera follow and ship control are switched on only after the scripted approach ends.
		FollowCam.enabled = true;
		Control.enabled = true;
		yield return new WaitForSeconds(1);
		GuiFadeIn.Play("GuiFadeIn");
		animation.Play("MinimapFadeIn");
		yield return new WaitForSeconds(1);
		Welcome.transform.localScale = new Vector3(0.3f, 0.4f, 1);
		Welcome.guiTexture.enabled = true;
		MessageOkay.enabled = true;

		while (Welcome.guiTexture.color.a < 0.5f)
		{
			float alpha = Welcome.guiTexture.color.a + 0.02f;
			Color color = Welcome.guiTexture.color;
			color.a = alpha;
			Welcome.guiTexture.color = color;
			Welcome.transform.localScale = Welcome.transform.localScale + new Vector3(0.008f, 0.008f, 0);
			// MessageOkay rises twice as fast as the Welcome texture, so the button is fully shown
			// before the message finishes growing.
			alpha = MessageOkay.color.a + 0.04f;
			Color color2 = MessageOkay.color;
			color2.a = alpha;
			MessageOkay.color = color2;
			yield return null;
		}

		MessageOkayButton.enabled = true;
		
		while (!MessageOkayButton.Hit)
			yield return null;

		while (Welcome.guiTexture.color.a > 0)
		{
			float alpha = Welcome.guiTexture.color.a - 0.02f;
			Color color = Welcome.guiTexture.color;
			color.a = alpha;
			Welcome.guiTexture.color = color;
			Welcome.transform.localScale = Welcome.transform.localScale
			                               - new Vector3(0.008f, 0.008f, 0);
			alpha = MessageOkay.color.a - 0.04f;
			Color color2 = MessageOkay.color;
			color2.a = alpha;
			MessageOkay.color = color2;
			yield return null;
		}
		Welcome.guiTexture.enabled = false;
		MessageOkay.enabled = false;
		NavTut.transform.localScale = new Vector3(0.4f, 0.5f, 1);
		NavTut.guiTexture.enabled = true;

		while (NavTut.guiTexture.color.a < 0.5f)
		{
			float alpha = NavTut.guiTexture.color.a + 0.02f;
			Color color = NavTut.guiTexture.color;
			color.a = alpha;
			NavTut.guiTexture.color = color;
			NavTut.transform.localScale = NavTut.transform.localScale
			                              + new Vector3(0.008f, 0.008f, 0);

			yield return null;
		}
		// Unlocks steering and arms MinimapTutStart, so Update starts the map tutorial once the
		// player leaves NavArea.
		Joystick.enabled = true;
		MinimapTutStart = true;
	}
}
