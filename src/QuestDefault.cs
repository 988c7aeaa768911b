/*
 * Drives a quest as a single Start coroutine that first idles until the stored CurrentQuest value
 * is Quest4. It then guides the player with minimap objective points through a briefing, a start
 * area and a completion trigger. It closes the gate for the length of the quest and freezes the
 * joystick while each message is shown. On completion it stores Quest5 as the current quest,
 * spawns NextQuest at the world origin and destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class QuestDefault : MonoBehaviour
{
    public FloatingJoystick Joystick;

    public ShipCamera Cam;

    public MiniMap Map;

    public Gate QuestGate;

    public MusicMan Music;

    public QuestTrigger QuestTrigger;

    public QuestTrigger QuestCompTrigger;

    public AreaTrigger StartTrigger;

    public QuestMessage QuestMsg;

    public QuestMessage QuestCompMsg;

    public SpeechBubble Speech;

    public Transform SanPedro;

    public GameObject NextQuest;

    public virtual IEnumerator Start()
    {
        Joystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
        Cam = GameObject.Find("CameraPivot").GetComponent<ShipCamera>();
        Map = GameObject.Find("Map").GetComponent<MiniMap>();
        QuestGate = GameObject.Find("Gate").GetComponent<Gate>();
        Music = GameObject.Find("Music").GetComponent<MusicMan>();

        // This reads PlayerPrefs every frame until other code writes Quest4; until then, none of
        // the later steps run.
        while (PlayerPrefs.GetString("CurrentQuest") != "Quest4")
        {
            yield return null;
        }

        QuestTrigger.enabled = true;

        QuestGate.StartCoroutine(QuestGate.Close());

        Map.Objective = new Vector3(106, 11, -61);

        while (!QuestTrigger.enter)
        {
            yield return null;
        }

        Joystick.Disable();

        Cam.target = SanPedro;
        yield return new WaitForSeconds(1);

        QuestMsg.Open();

        while (!QuestMsg.Okay)
        {
            yield return null;
        }

        Cam.target = GameObject.FindWithTag("Player").transform;
        Joystick.enabled = true;

        Map.Objective = new Vector3(-187, 11, -208);

        while (!StartTrigger.enter)
        {
            yield return null;
        }

        Music.StartCoroutine(Music.PlayBattle());

        Map.Objective = new Vector3(-278, 11, -118);
        QuestCompTrigger.enabled = true;

        while (!QuestCompTrigger.enter)
        {
            yield return null;
        }

        Music.StartCoroutine(Music.PlayBackground());

        QuestGate.StartCoroutine(QuestGate.Open());

        Joystick.Disable();

        Music.QuestComplete();
        QuestCompMsg.Open();

        while (!QuestCompMsg.Okay)
        {
            yield return null;
        }

        Joystick.enabled = true;

        // Quest5 is written before NextQuest is spawned, so a quest object that waits on this key,
        // as this one does, sees the new value on its first check.
        PlayerPrefs.SetString("CurrentQuest", "Quest5");
        Instantiate(NextQuest, Vector3.zero, Quaternion.identity);

        Destroy(gameObject);
    }
}
