/*
 * Runs a two-stage quest as one coroutine: it waits for a saved quest state, plays scripted
 * camera, speech and fade sequences, and advances the saved state as each stage ends. Stage one
 * runs only when the saved value is "Active" and ends by writing "Active2", so stage two follows
 * in the same pass. A game loaded at "Active2" goes straight to stage two. Stage two follows a
 * chain of triggers, pays a reward, spawns treasures, activates the next quest and replaces this
 * object with it.
 */
using UnityEngine;
using System.Collections;

public class Quest6 : MonoBehaviour {

	public FloatingJoystick Joystick;
	public ShipCamera Cam;
	public MiniMap Map;
	public Gate QuestGate;
	public MusicMan Music;
	public TreasureSpawner Treasure;
	public QuestIcon Icon;
	public Shop Store;
	public QuestTrigger QuestTrigger;
	public QuestTrigger QuestCompTrigger;
	public AreaTrigger StartTrigger;
	public AreaTrigger RamirezTrigger;
	public EnemyAreaTrigger EscapeTrigger;
	public QuestMessage QuestMsg;
	public QuestMessage RewardMsg;
	public QuestMessage QuestCompMsg;
	public Animation RamirezSpeech;
	public Animation DamnSpeech;
	public Animation EscapeSpeech;
	public SpeechBubble EscapeBubble;
	public Animation WellSpeech;
	public SpeechBubble WellBubble;
	public Animation KrakenSpeech;
	public SpeechBubble KrakenBubble;
	public Animation HelpSpeech;
	public Animation WhatSpeech;
	public GUITexture Fade;
	public Animation HelpAnim;
	public Transform HelpShip;
	public RamirezDestroyer Ramirez;
	public Transform SanPedro;
	public Transform CompleteTrigger;
	public GameObject NextQuest;
	public AreaTrigger VayneTrigger;
	public Animation VayneAnim;
	public VayneManOfWar VayneShip;
	public Transform VaynePos;
	public Animation VayneSpeech1;
	public Animation VayneSpeech2;
	public bool VayneEncountered;

	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine. Only the first eight references are found by
	/// object name here; the rest must already be assigned.
	/// </summary>
	IEnumerator Start () 
	{
		Joystick = GameObject.Find ("Joystick").GetComponent <FloatingJoystick>();
		Cam = GameObject.Find ("CameraPivot").GetComponent <ShipCamera>();
		Map = GameObject.Find ("Map").GetComponent <MiniMap>();
		QuestGate = GameObject.Find ("TeraGate").GetComponent <Gate>();
		Music = GameObject.Find ("Music").GetComponent <MusicMan>();
		Treasure = GameObject.Find ("Treasures").GetComponent <TreasureSpawner>();
		Icon = GameObject.Find ("QuestIconTerasia").GetComponent <QuestIcon>();
		Store = GameObject.Find ("Shop").GetComponent <Shop>();
		
		// Polls every frame until the saved state is one of the two active values, so any other
		// value leaves this object idle.
		while ((PlayerPrefs.GetString("Quest6" ) != "Active") && (PlayerPrefs.GetString("Quest6" ) != "Active2" ))
			yield return null;

		QuestGate.StartCoroutine(QuestGate.Close());
		
		if( PlayerPrefs.GetString("Quest6" ) == "Active") 
		{
			QuestTrigger.enabled = true;
			Map.Objective = new Vector3(106, 11, -61);

			// While waiting for the quest trigger, the Vayne encounter can play once. The
			// VayneEncountered flag stops it repeating while the player stays in its trigger.
			// Input is off for its 5+4+3+6 = 18 seconds.
			while(!QuestTrigger.enter)
			{
				if(VayneTrigger.enter && !VayneEncountered)
				{
					VayneEncountered = true;
					Joystick.Disable();
					Music.StartCoroutine(Music.PlayEncounter());
					Cam.target = VaynePos;
					VayneAnim.Play();
					yield return new WaitForSeconds(5);
					VayneSpeech1.Play();
					yield return new WaitForSeconds(4);
					VayneSpeech2.Play();
					yield return new WaitForSeconds(3);
					VayneShip.enabled = true;
					yield return new WaitForSeconds(6);
					Cam.target = GameObject.FindWithTag("Player").transform;
					Music.StartCoroutine(Music.PlayBackground());
					Joystick.enabled = true;
				}
				yield return null;
			}
			
			Joystick.Disable();
			Cam.target = SanPedro;
			WhatSpeech.Play();
			yield return new WaitForSeconds(3);
			
			Cam.target = GameObject.FindWithTag("Player").transform;
			WellBubble.Target = GameObject.FindWithTag("Player").transform;
			WellSpeech.Play();
			yield return new WaitForSeconds(2);
			
			Map.enabled = false;
			
			// Alpha rises 0.02 per frame, so a fade from 0 reaches 1 in about 50 frames. The
			// minimap is hidden until the fade back out finishes.
			while(Fade.color.a < 1)
			{
				Color col = Fade.color;
				col.a = Fade.color.a + 0.02f;
				Fade.color = col;
				yield return null;
			}
			
			yield return new WaitForSeconds(1);
			
			while(Fade.color.a > 0)
			{
				Color col = Fade.color;
				col.a = Fade.color.a - 0.02f;
				Fade.color = col;
				yield return null;
			}
			
			Map.enabled = true;
			KrakenBubble.Target = GameObject.FindWithTag("Player").transform;
			KrakenSpeech.Play();
			yield return new WaitForSeconds(4);
			
			Cam.target = SanPedro;
			RewardMsg.Open();
			while(!RewardMsg.Okay) yield return null;
			// The 500 coins are added only after the reward message is confirmed.
			Store.Coins = Store.Coins + 500;

			yield return new WaitForSeconds(2);
			HelpAnim.Play();
			Cam.target = HelpShip;
			yield return new WaitForSeconds(2);
			HelpSpeech.Play();
			yield return new WaitForSeconds(4);
			Cam.target = SanPedro;
			yield return new WaitForSeconds(2);
			QuestMsg.Open();
			while(!QuestMsg.Okay) yield return null;
			Cam.target = GameObject.FindWithTag("Player").transform;
			Joystick.enabled = true;
			// Writing "Active2" here lets the next block run at once and resumes stage two after a
			// reload.
			PlayerPrefs.SetString("Quest6", "Active2");
		}
		
		if( PlayerPrefs.GetString("Quest6" ) == "Active2") 
		{
			Map.Objective = new Vector3(-334, 11, 88);
			while(!StartTrigger.enter) yield return null;
			Music.StartCoroutine(Music.PlayBattle());
			Map.Objective = new Vector3(-337, 11, 291);
			while(!RamirezTrigger.enter) yield return null;
			QuestGate.StartCoroutine(QuestGate.Open());
			yield return new WaitForSeconds(1);
			RamirezSpeech.Play("SpeechBubble");
			while(Ramirez.Health > 10) yield return null;
			Ramirez.escape = true;
			DamnSpeech.Play("SpeechBubble");
			while(!EscapeTrigger.enter) yield return null;
			
			QuestGate.StartCoroutine(QuestGate.Close());
			yield return new WaitForSeconds(2);
			
			EscapeBubble.Target = GameObject.FindWithTag("Player").transform;
			EscapeSpeech.Play("SpeechBubble");
			yield return new WaitForSeconds(4);
			Music.StartCoroutine(Music.PlayBackground());
			Cam.target = CompleteTrigger;
			yield return new WaitForSeconds(1);
			// The completion trigger is enabled only after the camera has shown it, so it cannot
			// fire earlier in the stage.
			QuestCompTrigger.enabled = true;
			yield return new WaitForSeconds(2);
			
			Cam.target = GameObject.FindWithTag("Player").transform;
			
			while(!QuestCompTrigger.enter) yield return null;
			
			Joystick.Disable();
			Music.QuestComplete();
			QuestCompMsg.Open();
			while(!QuestCompMsg.Okay) yield return null;
			
			Store.Coins = Store.Coins + 500;
			Joystick.enabled = true;

			QuestGate.StartCoroutine(QuestGate.Open());		
			// Each of the three treasures is spawned and flagged "Active" in PlayerPrefs.
			Treasure.Spawn8();
			PlayerPrefs.SetString("Treasure8", "Active");
			Treasure.Spawn9();
			PlayerPrefs.SetString("Treasure9", "Active");
			Treasure.Spawn10();
			PlayerPrefs.SetString("Treasure10", "Active");
			
			yield return new WaitForSeconds(1);
			
			Icon.Bronze();
			// "Comp1" fails the opening wait on every later load, so this quest never replays.
			PlayerPrefs.SetString("Quest6", "Comp1");
			PlayerPrefs.SetString("Quest7", "Active");
			// The next quest object is created at the origin before this object is destroyed,
			// which also stops this coroutine.
			Instantiate(NextQuest, Vector3.zero, Quaternion.identity);
			Destroy(this.gameObject);
		}
	}
}
