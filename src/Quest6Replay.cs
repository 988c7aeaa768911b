/*
 * Runs a replay of a chase quest as one Start coroutine that moves forward step by step, each step
 * waiting on a trigger flag, an enemy's health, a message's Okay flag or a fixed delay. It moves
 * the player to a start point, closes the gate and guides them with the minimap challenge marker.
 * It opens the gate for the fight, and once the enemy drops to 10 health or less it sets its
 * escape flag and closes the gate again. After a camera pan and the player reaching the completion
 * trigger, it pays 500 coins, upgrades the stored Quest6 grade and destroys itself. Update ends it
 * early if the player's health falls below 1.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Quest6Replay : MonoBehaviour
{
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

    public Animation HelpAnim;

    public Transform HelpShip;

    public RamirezDestroyer Ramirez;

    public Transform SanPedro;

    public Transform CompleteTrigger;

    public GameObject NextQuest;

    public ShipControl PlayerStats;

    public Transform Player;

    public virtual IEnumerator Start()
    {
        // Every object looked up here by name or tag must exist in the scene when Start runs, or
        // the GetComponent or transform access that follows fails.
        Joystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
        Cam = GameObject.Find("CameraPivot").GetComponent<ShipCamera>();
        Map = GameObject.Find("Map").GetComponent<MiniMap>();
        QuestGate = GameObject.Find("TeraGate").GetComponent<Gate>();
        Music = GameObject.Find("Music").GetComponent<MusicMan>();
        Treasure = GameObject.Find("Treasures").GetComponent<TreasureSpawner>();
        Icon = GameObject.Find("QuestIconTerasia").GetComponent<QuestIcon>();
        Store = GameObject.Find("Shop").GetComponent<Shop>();

        Player = GameObject.FindWithTag("Player").transform;
        PlayerStats = GameObject.FindWithTag("Player").GetComponent<ShipControl>();

        Player.position = new Vector3(-305, 2.1f, 70);

        QuestGate.StartCoroutine(QuestGate.Close());

        Map.ChallengeActive = true;
        Map.Challenge = new Vector3(-334, 11, 88);

        while (!StartTrigger.enter)
        {
            yield return null;
        }

        Music.StartCoroutine(Music.PlayBattle());
        Map.Challenge = new Vector3(-337, 11, 291);

        while (!RamirezTrigger.enter)
        {
            yield return null;
        }

        QuestGate.StartCoroutine(QuestGate.Open());

        yield return new WaitForSeconds(1);

        RamirezSpeech.Play("SpeechBubble");

        while (Ramirez.Health > 10)
        {
            yield return null;
        }

        Ramirez.escape = true;
        DamnSpeech.Play("SpeechBubble");

        while (!EscapeTrigger.enter)
        {
            yield return null;
        }

        QuestGate.StartCoroutine(QuestGate.Close());

        yield return new WaitForSeconds(2);

        EscapeBubble.Target = GameObject.FindWithTag("Player").transform;
        EscapeSpeech.Play("SpeechBubble");

        yield return new WaitForSeconds(4);

        Music.StartCoroutine(Music.PlayBackground());
        Cam.target = CompleteTrigger;

        yield return new WaitForSeconds(1);

        // Enabling the component during the pan lets its Start run if it has not run yet, playing
        // the open animation and only then turning its collider on.
        QuestCompTrigger.enabled = true;

        yield return new WaitForSeconds(2);

        Cam.target = GameObject.FindWithTag("Player").transform;

        // QuestTrigger's enter flag stays true only until its own coroutine resumes a frame later,
        // so this loop checks it every frame.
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

        Store.Coins = Store.Coins + 500;
        Joystick.enabled = true;

        QuestGate.StartCoroutine(QuestGate.Open());

        // The icon grade and the upgrade both follow the stored Quest6 value; any value other
        // than Comp1 or Comp2 leaves both unchanged.
        if (PlayerPrefs.GetString("Quest6") == "Comp1")
        {
            Icon.Silver();
        }

        if (PlayerPrefs.GetString("Quest6") == "Comp2")
        {
            Icon.Gold();
        }

        Map.ChallengeActive = false;

        // The else limits the upgrade to one step per completion: without it, a stored Comp1 would
        // be rewritten to Comp2 and then at once to Comp3.
        if (PlayerPrefs.GetString("Quest6") == "Comp1")
        {
            PlayerPrefs.SetString("Quest6", "Comp2");
        }

        else if (PlayerPrefs.GetString("Quest6") == "Comp2")
        {
            PlayerPrefs.SetString("Quest6", "Comp3");
        }

        Destroy(gameObject);
    }

    public virtual void Update()
    {
        if (PlayerStats.Health < 1)
        {
            Map.ChallengeActive = false;
            // Destroying the object also stops the Start coroutine, so a quest lost this way ends
            // at whatever step it was waiting on.
            Destroy(gameObject);
        }
    }
}
