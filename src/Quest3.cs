/*
 * Runs a scripted quest as one coroutine that waits until the saved "Quest3" value is "Active" or
 * "Active2", then moves through its stages by polling trigger flags, message confirmations and an
 * enemy's health once per frame. The first block saves "Active2" after the intro message is
 * confirmed, so a later run resumes at the second block. The second block steers the minimap
 * objective, gate, music, speech bubbles and camera, then pays coins, spawns treasures, saves
 * completion and the next quest's activation, spawns the next quest object and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Quest3 : MonoBehaviour
{

	public FloatingJoystick Joystick;
	public ShipCamera Cam;
	public MiniMap Map;
	public Gate CatanGate;
	public MusicMan Music;
	public TreasureSpawner Treasure;
	public QuestIcon Icon;
	public Shop Store;

	public QuestTrigger QuestTrigger;
	public QuestTrigger QuestCompTrigger;
	public AreaTrigger CatanTrigger;
	public AreaTrigger WaypointTrigger;
	public AreaTrigger RamirezTrigger;
	public EnemyAreaTrigger EscapeTrigger;
	public QuestMessage QuestMsg;
	public QuestMessage QuestCompMsg;

	public Animation DefendSpeech;
	public Animation RamirezSpeech;
	public Animation DamnSpeech;
	public Animation EscapeSpeech;
	public SpeechBubble EscapeBubble;
	public RamirezDestroyer Ramirez;

	public Transform SanPedro;
	public Transform CompleteTrigger;
	public GameObject NextQuest;

	IEnumerator Start()
	{
		// These lookups by object name replace any Inspector values, while the triggers, messages,
		// speech animations and transforms are never looked up and must already be assigned.
		Joystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
		Cam = GameObject.Find("CameraPivot").GetComponent<ShipCamera>();
		Map = GameObject.Find("Map").GetComponent<MiniMap>();
		CatanGate = GameObject.Find("CatanGate").GetComponent<Gate>();
		Music = GameObject.Find("Music").GetComponent<MusicMan>();
		Treasure = GameObject.Find("Treasures").GetComponent<TreasureSpawner>();
		Icon = GameObject.Find("QuestIconCatan").GetComponent<QuestIcon>();
		Store = GameObject.Find("Shop").GetComponent<Shop>();

		// Any other saved value keeps the coroutine waiting here indefinitely.
		while(PlayerPrefs.GetString("Quest3")!="Active" && PlayerPrefs.GetString("Quest3")!="Active2")
			yield return null;

		CatanGate.StartCoroutine(CatanGate.Close());

		// Both blocks can run in one pass, because the first ends by saving "Active2" and the
		// second check then succeeds.
		if(PlayerPrefs.GetString("Quest3")=="Active")
		{
			QuestTrigger.enabled = true;
			Map.Objective = new Vector3(106,11,-61);
			while(QuestTrigger.enter == false)
				yield return null;

			Joystick.Disable();
			Cam.target = SanPedro;
			yield return new WaitForSeconds(1);
			QuestMsg.Open();
			while(QuestMsg.Okay==false)
				yield return null;

			Cam.target = GameObject.FindWithTag("Player").transform;
			Joystick.enabled = true;
			PlayerPrefs.SetString("Quest3","Active2");
		}

		// A save that already holds "Active2" comes straight here and skips the intro.
		if(PlayerPrefs.GetString("Quest3")=="Active2")
		{
			Map.Objective = new Vector3(-74,11,-243);
			while(WaypointTrigger.enter == false)
				yield return null;
		 
			Map.Objective = new Vector3(-187,11,-208);
			while(CatanTrigger.enter == false)
				yield return null;

			Music.StartCoroutine(Music.PlayBattle());
			yield return new WaitForSeconds(2);
			DefendSpeech.Play("SpeechBubble");
			yield return new WaitForSeconds(2);

			Map.Objective = new Vector3(-278,11,-118);
			while(RamirezTrigger.enter == false)
				yield return null;
		
			CatanGate.StartCoroutine(CatanGate.Open());
			RamirezSpeech.Play("SpeechBubble");
			yield return new WaitForSeconds(2);

			// The fight stage ends once health is 10 or lower, so 11 keeps waiting and 10 moves
			// on.
			while(Ramirez.Health>10)
				yield return null;

			Ramirez.escape = true;
			DamnSpeech.Play("SpeechBubble");

			while(EscapeTrigger.enter == false)
				yield return null;

			CatanGate.StartCoroutine(CatanGate.Close());
			yield return new WaitForSeconds(2);
			EscapeBubble.Target = GameObject.FindWithTag("Player").transform;
			EscapeSpeech.Play("SpeechBubble");
			yield return new WaitForSeconds(4);

			Music.StartCoroutine(Music.PlayBackground());

			// Input stays off while the camera shows CompleteTrigger for one second and then two
			// more after the trigger is enabled.
			Joystick.Disable();
			Cam.target = CompleteTrigger;
			yield return new WaitForSeconds(1);
			QuestCompTrigger.enabled = true;
			yield return new WaitForSeconds(2);

			Cam.target = GameObject.FindWithTag("Player").transform;
			Joystick.enabled = true;

			while(QuestCompTrigger.enter == false)
				yield return null;

			Joystick.Disable();
			Music.QuestComplete();
			QuestCompMsg.Open();
			while(QuestCompMsg.Okay==false)
				yield return null;

			Store.Coins += 500;
			Joystick.enabled = true;	
			CatanGate.StartCoroutine(CatanGate.Open());

			Treasure.Spawn1();
			PlayerPrefs.SetString("Treasure1","Active");
			Treasure.Spawn2();
			PlayerPrefs.SetString("Treasure2","Active");

			Treasure.Spawn3();
			PlayerPrefs.SetString("Treasure3","Active");
			yield return new WaitForSeconds(1);
			Icon.Bronze();
			// "Comp1" is the tier that Quest3Replay later turns into silver and then gold.
			PlayerPrefs.SetString("Quest3","Comp1");
			PlayerPrefs.SetString("Quest4","Active");
			Instantiate(NextQuest, Vector3.zero, Quaternion.identity);
			// Destroying this object ends the coroutine, leaving the spawned next-quest object in
			// charge.
			Destroy(gameObject);
		}
	}
}
