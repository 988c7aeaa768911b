/*
 * Replays the fourth quest's battle as a challenge. The player is moved to a fixed position, the
 * minimap uses challenge markers instead of objectives, and the same trigger, speech, frigate and
 * message sequence runs. Finishing upgrades the medal and the saved state by one step, while
 * Update aborts the run if the player dies.
 */
using UnityEngine;
using System.Collections;

public class Quest4Replay : MonoBehaviour {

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
	public AztecFrigate LastShip;
	public Transform Player;
	public ShipControl PlayerStats;
	
	public IEnumerator Start () {

		Joystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
		Cam = GameObject.Find("CameraPivot").GetComponent<ShipCamera>();
		Map = GameObject.Find("Map").GetComponent<MiniMap>();
		QuestGate = GameObject.Find("TikenharuGate").GetComponent<Gate>();
		Music = GameObject.Find("Music").GetComponent<MusicMan>();
		Icon = GameObject.Find("QuestIconTikenharu").GetComponent<QuestIcon>();
		Player = GameObject.FindWithTag("Player").transform;
		PlayerStats = GameObject.FindWithTag("Player").GetComponent<ShipControl>();
		
		Player.position = new Vector3(244,2.1f,-242);
		
		// ChallengeActive is cleared on both exits, on completion below and on death in Update.
		Map.ChallengeActive = true;
		Map.Challenge = new Vector3(250,11,-290);
			
		while (!StartTrigger.enter)
			yield return null;
		
		Music.StartCoroutine(Music.PlayBattle());
		Map.Challenge = new Vector3(470,11,-318);
		
		
		while (!EventTrigger.enter)
			yield return null;
		
		WhyAttackSpeech.Target = GameObject.FindWithTag("Player").transform;
		WhyAttackSpeech.Speak();
		yield return new WaitForSeconds(3.5f);
		InvestigateSpeech.Target = GameObject.FindWithTag("Player").transform;
		InvestigateSpeech.Speak();
		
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
		
		// The medal follows the state before it advances: Comp1 gives silver and becomes Comp2,
		// and Comp2 gives gold and becomes Comp3. Any other value changes neither the icon nor the
		// save.
		if (PlayerPrefs.GetString("Quest4")=="Comp1")
			Icon.Silver();
		if (PlayerPrefs.GetString("Quest4")=="Comp2")
			Icon.Gold();
		
		Map.ChallengeActive = false;
			
		if (PlayerPrefs.GetString("Quest4")=="Comp1")
			PlayerPrefs.SetString("Quest4","Comp2");
		else if (PlayerPrefs.GetString("Quest4")=="Comp2")
			PlayerPrefs.SetString("Quest4","Comp3");
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Health below 1 clears the challenge marker and destroys this object, which also stops the
	/// Start coroutine mid-sequence, so no medal or state change is given.
	/// </summary>
	public void Update () {
	
		if (PlayerStats.Health<1) {
			Map.ChallengeActive = false;
			Destroy(gameObject);
		}	
	}
}
