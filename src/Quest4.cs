/*
 * Runs the fourth quest as one coroutine driven by the saved PlayerPrefs value under Quest4. An
 * intro stage ends by saving Active2, and a battle stage ends by saving Comp1, unlocking Quest5
 * and spawning the next quest object. Each stage waits frame by frame on triggers, messages or
 * enemy health.
 */
using UnityEngine;
using System.Collections;

public class Quest4 : MonoBehaviour {

	public FloatingJoystick Joystick;
	public ShipCamera Cam;
	public MiniMap Map;
	public Gate QuestGate;
	public MusicMan Music;
	public QuestIcon Icon;
	public QuestTrigger QuestTrigger;
	public QuestTrigger QuestCompTrigger;
	public AreaTrigger StartTrigger;
	public AreaTrigger EventTrigger;
	public QuestMessage QuestMsg;
	public QuestMessage QuestCompMsg;
	public SpeechBubble WhyAttackSpeech;
	public SpeechBubble InvestigateSpeech;
	public Transform SanPedro;
	public GameObject NextQuest;
	public AztecFrigate LastShip;
	
	public IEnumerator Start () {

		// These objects are looked up by name before any waiting, so they must exist when this
		// component starts; the other fields must already be assigned in the Inspector.
		Joystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
		Cam = GameObject.Find("CameraPivot").GetComponent<ShipCamera>();
		Map = GameObject.Find("Map").GetComponent<MiniMap>();
		QuestGate = GameObject.Find("TikenharuGate").GetComponent<Gate>();
		Music = GameObject.Find("Music").GetComponent<MusicMan>();
		Icon = GameObject.Find("QuestIconTikenharu").GetComponent<QuestIcon>();
		
		// The intro only runs for a fresh Active state. It ends by saving Active2, which lets the
		// next block run in the same pass, while a save already at Active2 goes straight to the
		// battle.
		if (PlayerPrefs.GetString("Quest4")=="Active") {
			while (PlayerPrefs.GetString("Quest4")!="Active")
				yield return null;

			QuestTrigger.enabled = true;		
			QuestGate.StartCoroutine(QuestGate.Close());
			Map.Objective = new Vector3(106,11,-61);
			
			while (!QuestTrigger.enter)
				yield return null;
	
			// Input stays frozen and the camera stays on SanPedro until the message is
			// acknowledged.
			Joystick.Disable();
			Cam.target = SanPedro;
			
			yield return new WaitForSeconds(1);
			QuestMsg.Open();
			
			while (!QuestMsg.Okay)
				yield return null;
			
			Cam.target = GameObject.FindWithTag("Player").transform;
			Joystick.enabled = true;
			PlayerPrefs.SetString("Quest4","Active2");
		}
		
		if (PlayerPrefs.GetString("Quest4")=="Active2") {
		
			Map.Objective = new Vector3(250,11,-290);
			
			while (!StartTrigger.enter)
				yield return null;
			
			Music.StartCoroutine(Music.PlayBattle());
			Map.Objective = new Vector3(470,11,-318);
			
			
			while (!EventTrigger.enter)
				yield return null;
			
			WhyAttackSpeech.Target = GameObject.FindWithTag("Player").transform;
			WhyAttackSpeech.Speak();
			yield return new WaitForSeconds(3.5f);
			InvestigateSpeech.Target = GameObject.FindWithTag("Player").transform;
			InvestigateSpeech.Speak();
			
			// The battle only counts as won once this frigate's health is zero or below; only then
			// is the completion trigger switched on.
			while (LastShip.Health>0)
				yield return null;
			
			QuestCompTrigger.enabled = true;
			
			while (!QuestCompTrigger.enter)
				yield return null;
			
			Music.StartCoroutine(Music.PlayBackground());
			QuestGate.StartCoroutine(QuestGate.Open());
			
			Joystick.Disable();
			Music.QuestComplete();
			QuestCompMsg.Open();
			
			while (!QuestCompMsg.Okay)
				yield return null;	
			
			Joystick.enabled = true;
			yield return new WaitForSeconds(1);
			Icon.Bronze();
			PlayerPrefs.SetString("Quest4","Comp1");
			// Quest5's object polls for this Active flag, so it is set before that object is
			// spawned and this one removes itself.
			PlayerPrefs.SetString("Quest5","Active");
			Instantiate(NextQuest,Vector3.zero,Quaternion.identity);
			Destroy(gameObject);
		}
		
	}
}
