/*
 * Runs the fifth quest once Quest5 has been saved as Active. The player reaches the trigger, the
 * Kraken fight starts, and after its defeat the camera briefly shows the finish point while the
 * completion trigger is enabled. Acknowledging the completion message pays 500 coins, spawns
 * treasures four to seven with their saved flags, activates Quest6 and spawns the next quest
 * object.
 */
using UnityEngine;
using System.Collections;

public class Quest5 : MonoBehaviour {

	public FloatingJoystick Joystick;
	public ShipCamera Cam;
	public MiniMap Map;
	public MusicMan Music;
	public TreasureSpawner Treasure;
	public QuestIcon Icon;
	public Shop Store;
	public QuestTrigger QuestTrigger;
	public QuestTrigger QuestCompTrigger;
	public QuestMessage QuestMsg;
	public QuestMessage QuestCompMsg;
	public KrakenBoss Kraken;
	public Transform FinPos;
	public GameObject NextQuest;
	
	public IEnumerator Start () {

		Joystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
		Cam = GameObject.Find("CameraPivot").GetComponent<ShipCamera>();
		Map = GameObject.Find("Map").GetComponent<MiniMap>();
		Music = GameObject.Find("Music").GetComponent<MusicMan>();
		Treasure = GameObject.Find("Treasures").GetComponent<TreasureSpawner>();
		Icon = GameObject.Find("QuestIconKraken").GetComponent<QuestIcon>();
		Store = GameObject.Find("Shop").GetComponent<Shop>();
		
		// Polled every frame, so this object can exist before the quest is unlocked.
		while (PlayerPrefs.GetString("Quest5")!="Active")
			yield return null;
		
		QuestTrigger.enabled = true;
		
		Map.Objective = new Vector3(547,11,-144);
		
		while (!QuestTrigger.enter)
			yield return null;
		
		Kraken.StartCoroutine(Kraken.Fight());
		
		while (!Kraken.Defeat)
			yield return null;
		
		Map.Objective = new Vector3(600,11,-120);
		Cam.target = FinPos;
		// The camera holds on FinPos for two seconds, then the completion trigger is enabled one
		// second before the view returns to the player.
		yield return new WaitForSeconds(2);
		QuestCompTrigger.enabled = true;
		yield return new WaitForSeconds(1);
		Cam.target = GameObject.FindWithTag("Player").transform;
		
		while (!QuestCompTrigger.enter)
			yield return null;
		
		Joystick.Disable();
		Music.QuestComplete();
		QuestCompMsg.Open();
			
		while (!QuestCompMsg.Okay)
			yield return null;
		
		Store.Coins = Store.Coins + 500;
		
		Icon.Bronze();
		Joystick.enabled=true;
		Treasure.Spawn4();
		// Each spawned treasure gets its own PlayerPrefs flag set to Active.
		PlayerPrefs.SetString("Treasure4","Active");
		Treasure.Spawn5();
		PlayerPrefs.SetString("Treasure5","Active");
		Treasure.Spawn6();
		PlayerPrefs.SetString("Treasure6","Active");
		Treasure.Spawn7();
		PlayerPrefs.SetString("Treasure7","Active");
		
		
		PlayerPrefs.SetString("Quest5","Comp1");
		PlayerPrefs.SetString("Quest6","Active");
		
		Instantiate(NextQuest,Vector3.zero,Quaternion.identity);
		
		Destroy(gameObject);
	}
}
