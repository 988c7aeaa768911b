/*
 * Runs the first quest as one scripted sequence inside the Start coroutine, advancing only when
 * flags on other components change. It waits for the saved "Quest1" value to become "Active", then
 * locks the gate, sets the minimap objective and waits for the player to reach the trigger. A
 * cutscene follows with camera cuts, speech animations and messages the player must confirm. The
 * fight lasts until the enemy's health falls to 10. The quest then saves its completion, spawns
 * the next quest object and destroys itself. RamirezFire is a separate entry point that fires the
 * front cannons.
 */
using System.Collections;
using System;
using UnityEngine;

[System.Serializable]
public class Quest1 : MonoBehaviour
{
    public FloatingJoystick Joystick;
    public ShipCamera Cam;
    public MiniMap Map;
    public MusicMan Music;
    public QuestTrigger QuestTrigger;
    public QuestTrigger QuestCompTrigger;
    public QuestMessage QuestMsg;
    public Message CombatMsg;
    public Message ReturnMsg;
    public QuestMessage QuestCompMsg;
    public Animation AttackSpeech;
    public Animation HelpSpeech;
    public Animation EscapeSpeech;
    public RamirezDestroyer Ramirez;
    public AudioSource RamirezAudio;
    public Transform SanPedro;
    public Transform RamirezTrans;
    public Rigidbody CannonBall;
    public Transform FrontCannonA;
    public Transform FrontCannonB;
    public Transform PlayerAnim;
    public SphereCollider Lighthouse;
    public Gate SanPedroGate;
    public GameObject Quest2;
    /// <summary>
    /// Each yield return null waits one frame, so every while loop polls a flag set elsewhere once
    /// per frame. The fields found by name are looked up here; all the others must already be
    /// assigned on the object.
    /// </summary>
    public IEnumerator Start()
    {
        Joystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
        Cam = GameObject.Find("CameraPivot").GetComponent<ShipCamera>();
        Map = GameObject.Find("Map").GetComponent<MiniMap>();
        Lighthouse = GameObject.Find("SavePoint2").GetComponent<SphereCollider>();
        SanPedroGate = GameObject.Find("SanPedroGate").GetComponent<Gate>();
        Music = GameObject.Find("Music").GetComponent<MusicMan>();
        // Any stored value other than "Active" keeps this object idle, so it can sit in the scene
        // until an earlier step sets the key.
        while (PlayerPrefs.GetString("Quest1") != "Active")
        {
            yield return null;
        }
        SanPedroGate.StartCoroutine(SanPedroGate.Close());
        // Switches off the SavePoint2 collider for the length of the quest; it is switched back on
        // only after the return message is confirmed.
        Lighthouse.enabled = false;
        Map.Objective = new Vector3(106, 11, -61);
        QuestTrigger.enabled = true;
        while (!QuestTrigger.enter)
        {
            yield return null;
        }
        Music.StartCoroutine(Music.PlayEncounter());
        // Player input is cut for the cutscene and handed back only after the combat message is
        // confirmed.
        Joystick.Disable();
        Cam.target = RamirezTrans;
        yield return new WaitForSeconds(1);
        // Plays the "Quest1Start" clip on this object's legacy Animation component; the waits that
        // follow are timed around it.
        animation.Play("Quest1Start");
        yield return new WaitForSeconds(3);
        AttackSpeech.Play("SpeechBubble");
        yield return new WaitForSeconds(3);
        Cam.target = SanPedro;
        HelpSpeech.Play("SpeechBubble");
        yield return new WaitForSeconds(2);
        Cam.target = RamirezTrans;
        yield return new WaitForSeconds(1);
        QuestMsg.Open();
        while (!QuestMsg.Okay)
        {
            yield return null;
        }
        // The camera target is looked up again by the "Player" tag instead of being cached.
        Cam.target = GameObject.FindWithTag("Player").transform;
        yield return new WaitForSeconds(1);
        CombatMsg.Open();
        while (!CombatMsg.Okay)
        {
            yield return null;
        }
        Music.StartCoroutine(Music.PlayBattle());
        Ramirez.enabled = true;
        Joystick.enabled = true;
        // The fight ends while the enemy is still alive: health 11 keeps waiting, 10 or less moves
        // on to the escape scene, where the escape flag is set.
        while (Ramirez.Health > 10)
        {
            yield return null;
        }
        Joystick.Disable();
        Cam.target = RamirezTrans;
        yield return new WaitForSeconds(1);
        EscapeSpeech.Play("SpeechBubble");
        Ramirez.escape = true;
        Music.StartCoroutine(Music.Silence());
        yield return new WaitForSeconds(3);
        Cam.target = GameObject.FindWithTag("Player").transform;
        yield return new WaitForSeconds(1);
        ReturnMsg.Open();
        while (!ReturnMsg.Okay)
        {
            yield return null;
        }
        Joystick.enabled = true;
        Music.StartCoroutine(Music.PlayBackground());
        Lighthouse.enabled = true;
        SanPedroGate.StartCoroutine(SanPedroGate.Open());
        // The quest is marked "Comp" before Quest2 is set to "Active". The spawned Quest2 polls
        // that key, so it starts as soon as the value is present.
        PlayerPrefs.SetString("Quest1", "Comp");
        PlayerPrefs.SetString("Quest2", "Active");
        Instantiate(Quest2, Vector3.zero, Quaternion.identity);
        // Destroying this object also stops this coroutine.
        Destroy(gameObject);
    }

    /// <summary>
    /// Each call plays the firing sound once and spawns one cannonball per front cannon. Each ball
    /// is placed one unit along that cannon's forward direction and takes the cannon's rotation.
    /// </summary>
    public void RamirezFire()
    {
        RamirezAudio.Play();
        Instantiate(CannonBall, FrontCannonA.position + FrontCannonA.forward, FrontCannonA.rotation);
        Instantiate(CannonBall, FrontCannonB.position + FrontCannonB.forward, FrontCannonB.rotation);
    }
}
