/*
 * Runs a kraken quest replay as one coroutine: it places the player, waits for the start trigger,
 * runs the boss fight until defeat and briefly shows the finish point. It then waits for the
 * completion trigger and message before paying 500 coins, upgrading the icon and advancing the
 * saved "Quest5" value. Update ends the quest early if health drops below 1.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Quest5Replay : MonoBehaviour
{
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

	public Transform Player;

	public ShipControl PlayerStats;

	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, and each yield return null waits one frame,
	/// so the while loops poll their flags once per frame.
	/// </summary>
	public virtual IEnumerator Start()
	{
		Joystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
		Cam = GameObject.Find("CameraPivot").GetComponent<ShipCamera>();
		Map = GameObject.Find("Map").GetComponent<MiniMap>();
		Music = GameObject.Find("Music").GetComponent<MusicMan>();
		Treasure = GameObject.Find("Treasures").GetComponent<TreasureSpawner>();
		Icon = GameObject.Find("QuestIconKraken").GetComponent<QuestIcon>();
		Store = GameObject.Find("Shop").GetComponent<Shop>();
		Player = GameObject.FindWithTag("Player").transform;
		PlayerStats = GameObject.FindWithTag("Player").GetComponent<ShipControl>();
		Player.position = new Vector3(530f, 2.1f, -300f);
		QuestTrigger.enabled = true;
		Map.ChallengeActive = true;
		Map.Challenge = new Vector3(547f, 11f, -144f);
		while (!QuestTrigger.enter)
		{
			yield return null;
		}
		Kraken.StartCoroutine(Kraken.Fight());
		while (!Kraken.Defeat)
		{
			yield return null;
		}
		Map.Challenge = new Vector3(600f, 11f, -120f);
		Cam.target = FinPos;
		yield return new WaitForSeconds(2f);
		QuestCompTrigger.enabled = true;
		yield return new WaitForSeconds(1f);
		Cam.target = GameObject.FindWithTag("Player").transform;
		while (!QuestCompTrigger.enter)
		{
			yield return null;
		}
		Joystick.Disable();
		Music.QuestComplete();
		QuestCompMsg.Open();
		while (!QuestCompMsg.Okay)
		{
			yield return null;
		}
		Store.Coins += 500;
		Joystick.enabled = true;
		// The icon is chosen from the saved value before it is advanced below, so "Comp1" shows
		// silver and is then saved as "Comp2". Other values change neither.
		if (PlayerPrefs.GetString("Quest5") == "Comp1")
		{
			Icon.Silver();
		}
		if (PlayerPrefs.GetString("Quest5") == "Comp2")
		{
			Icon.Gold();
		}
		Map.ChallengeActive = false;
		if (PlayerPrefs.GetString("Quest5") == "Comp1")
		{
			PlayerPrefs.SetString("Quest5", "Comp2");
		}
		else if (PlayerPrefs.GetString("Quest5") == "Comp2")
		{
			PlayerPrefs.SetString("Quest5", "Comp3");
		}
		Destroy(gameObject);
	}

	public virtual void Update()
	{
		// Destroying this object also stops the Start coroutine, abandoning the quest at whatever
		// step it is waiting on.
		if (PlayerStats.Health < 1)
		{
			Map.ChallengeActive = false;
			Destroy(gameObject);
		}
	}
}
