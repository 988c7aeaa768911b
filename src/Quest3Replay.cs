/*
 * Replays the Ramirez stage as a challenge. A Start coroutine moves the player to a fixed point,
 * closes the gate, marks the challenge on the minimap and then waits on the same triggers and
 * health check as Quest3. On success it pays coins, upgrades the quest icon and raises the saved
 * tier from "Comp1" to "Comp2" or from "Comp2" to "Comp3". Update runs alongside it and abandons
 * the challenge when the player's health falls below 1.
 */
using UnityEngine;
using System.Collections;

public class Quest3Replay : MonoBehaviour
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
	public Transform Player;
	public ShipControl PlayerStats;

	IEnumerator Start()
	{
		Joystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
		Cam = GameObject.Find("CameraPivot").GetComponent<ShipCamera>();
		Map = GameObject.Find("Map").GetComponent<MiniMap>();
		CatanGate = GameObject.Find("CatanGate").GetComponent<Gate>();
		Music = GameObject.Find("Music").GetComponent<MusicMan>();
		Treasure = GameObject.Find("Treasures").GetComponent<TreasureSpawner>();
		Icon = GameObject.Find("QuestIconCatan").GetComponent<QuestIcon>();
		Store = GameObject.Find("Shop").GetComponent<Shop>();
		Player = GameObject.FindWithTag("Player").transform;
		PlayerStats = GameObject.FindWithTag("Player").GetComponent<ShipControl>();
		
		// The marker set below is Ramirez's position, the same point as Quest3's third objective.
		Player.position = new Vector3(-150,2.1f,-240);
		CatanGate.StartCoroutine(CatanGate.Close());
		Map.ChallengeActive = true;
		Map.Challenge = new Vector3(-278,11,-118);

			// There is no intro message or waypoint step here, so waiting begins at the Catan area
			// trigger.
			while(CatanTrigger.enter == false)
				yield return null;
			
			Music.StartCoroutine(Music.PlayBattle());
			yield return new WaitForSeconds(2);
			DefendSpeech.Play("SpeechBubble");
			yield return new WaitForSeconds(2);
			
			while(RamirezTrigger.enter == false)
				yield return null;
			
			CatanGate.StartCoroutine(CatanGate.Open());
			RamirezSpeech.Play("SpeechBubble");
			yield return new WaitForSeconds(2);
			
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
		
			// Unlike Quest3, the joystick is not disabled, so the player keeps control during this
			// camera pan.
			Cam.target = CompleteTrigger;
			yield return new WaitForSeconds(1);
			QuestCompTrigger.enabled = true;
			yield return new WaitForSeconds(2);
			
			Cam.target = GameObject.FindWithTag("Player").transform;
			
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

			// The icon is picked from the tier before it is raised below, so "Comp1" gives silver
			// and "Comp2" gold; any other value, such as "Comp3", changes neither icon nor save.
			if(PlayerPrefs.GetString("Quest3")=="Comp1")
				Icon.Silver();
		
			if(PlayerPrefs.GetString("Quest3")=="Comp2")
				Icon.Gold();
			
			Map.ChallengeActive = false;

			if(PlayerPrefs.GetString("Quest3")=="Comp1")
				PlayerPrefs.SetString("Quest3","Comp2");
		
			else if(PlayerPrefs.GetString("Quest3")=="Comp2")
				PlayerPrefs.SetString("Quest3","Comp3");

			Destroy(gameObject);
	}

	void Update()
	{
		// Destroying the object mid-sequence stops the coroutine wherever it waits, so no coins or
		// tier change follow, and the gate, music and camera are left as they were.
		if(PlayerStats.Health<1)
		{
			Map.ChallengeActive = false;
			Destroy(gameObject);
		}
	}
}
