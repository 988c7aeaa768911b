/*
 * Runs the second quest as a single Start coroutine, using the same polling pattern as the first.
 * It waits for the saved "Quest2" value to become "Active", opens the gate on approach and runs a
 * meeting cutscene. It then guides the player through the gate to a cargo ship. There an animation
 * and speech lead into a fight with two enemy ships, which must both be beaten. After the player
 * returns to the objective, 200 coins are granted and the shop is revealed. Finally the quest
 * saves its completion, spawns Quest3 and destroys itself. The shared scene components are looked
 * up by name, and the rest must be set on the prefab.
 */
using System.Collections;
using System;
using UnityEngine;

[System.Serializable]
public class Quest2 : MonoBehaviour
{
    public FloatingJoystick Joystick;
    public ShipCamera Cam;
    public MiniMap Map;
    public Gate SanPedroGate;
    public MusicMan Music;
    public Shop Store;
    public ShopTrigger ShopMarker;
    public ShopIconDisable ShopIcon;
    public AreaTrigger GateTrigger;
    public QuestTrigger SanPedroTrigger;
    public QuestTrigger CargoTrigger;
    public QuestTrigger QuestCompTrigger;
    public QuestMessage QuestMsg;
    public QuestMessage CargoMsg;
    public QuestMessage RewardMsg;
    public Message MapMsg1;
    public Message ShopMsg;
    public Animation ThanksSpeech;
    public Animation HandoverSpeech;
    public Animation SuppliesSpeech;
    public Animation ReturnSpeech;
    public Transform SanPedro;
    public Transform Cargoship;
    public Transform Enemyship;
    public Transform ShopPos;
    public EnemyShipFrigate Enemy1;
    public EnemyShipScout Enemy2;
    public GameObject Quest3;
    public IEnumerator Start()
    {
        Joystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
        Cam = GameObject.Find("CameraPivot").GetComponent<ShipCamera>();
        Map = GameObject.Find("Map").GetComponent<MiniMap>();
        SanPedroGate = GameObject.Find("SanPedroGate").GetComponent<Gate>();
        Music = GameObject.Find("Music").GetComponent<MusicMan>();
        Store = GameObject.Find("Shop").GetComponent<Shop>();
        ShopMarker = GameObject.Find("ShopTrigger").GetComponent<ShopTrigger>();
        ShopIcon = GameObject.Find("ShopIcon").GetComponent<ShopIconDisable>();
        // Waits every frame until the previous quest or a save has set this key to "Active".
        while (PlayerPrefs.GetString("Quest2") != "Active")
        {
            yield return null;
        }
        SanPedroGate.StartCoroutine(SanPedroGate.Close());
        SanPedroTrigger.enabled = true;
        // Uses the same objective position as the first quest. It is moved to the cargo area after
        // the briefing and set back for the return trip.
        Map.Objective = new Vector3(106, 11, -61);
        // GateTrigger is separate from SanPedroTrigger. Reaching it only opens the gate; the
        // briefing starts once SanPedroTrigger reports entry.
        while (!GateTrigger.enter)
        {
            yield return null;
        }
        SanPedroGate.StartCoroutine(SanPedroGate.Open());
        while (!SanPedroTrigger.enter)
        {
            yield return null;
        }
        Joystick.Disable();
        Cam.target = SanPedro;
        yield return new WaitForSeconds(1);
        ThanksSpeech.Play("SpeechBubble");
        yield return new WaitForSeconds(4);
        QuestMsg.Open();
        while (!QuestMsg.Okay)
        {
            yield return null;
        }
        Cam.target = GameObject.FindWithTag("Player").transform;
        Joystick.enabled = true;
        Map.Objective = new Vector3(-22, 11, 71);
        // Waits for the player to leave through the gate area before showing the map message. This
        // relies on the exit flag being set only after the briefing.
        while (!GateTrigger.exit)
        {
            yield return null;
        }
        Joystick.Disable();
        MapMsg1.Open();
        while (!MapMsg1.Okay)
        {
            yield return null;
        }
        Joystick.enabled = true;
        CargoTrigger.enabled = true;
        while (!CargoTrigger.enter)
        {
            yield return null;
        }
        Joystick.Disable();
        Cam.target = Cargoship;
        yield return new WaitForSeconds(1);
        CargoMsg.Open();
        while (!CargoMsg.Okay)
        {
            yield return null;
        }
        Cam.target = Cargoship;
        Joystick.Disable();
        // Plays the "Encounter" clip on this object's Animation component. The 4-second wait lets
        // it run before the camera cuts to the enemy ship.
        animation.Play("Encounter");
        yield return new WaitForSeconds(4);
        Music.StartCoroutine(Music.PlayEncounter());
        Cam.target = Enemyship;
        yield return new WaitForSeconds(1);
        HandoverSpeech.Play("SpeechBubble");
        yield return new WaitForSeconds(4);
        Cam.target = Cargoship;
        SuppliesSpeech.Play("SpeechBubble");
        yield return new WaitForSeconds(2);
        Cam.target = GameObject.FindWithTag("Player").transform;
        Joystick.enabled = true;
        Music.StartCoroutine(Music.PlayBattle());
        // Keeps waiting while either ship still has health above 0. For example, health values 0
        // and 5 still wait, and only 0 and 0 or below move on.
        while (Enemy1.Health > 0 || Enemy2.Health > 0)
        {
            yield return null;
        }
        // Four seconds pass after the last enemy is beaten before the music and camera change.
        yield return new WaitForSeconds(4);
        Music.StartCoroutine(Music.PlayBackground());
        Joystick.Disable();
        Cam.target = Cargoship;
        yield return new WaitForSeconds(1);
        ReturnSpeech.Play("SpeechBubble");
        yield return new WaitForSeconds(3);
        // Plays the "Return" clip as control goes back to the player, so the animation runs while
        // the player heads to the objective.
        animation.Play("Return");
        Cam.target = GameObject.FindWithTag("Player").transform;
        Joystick.enabled = true;
        Map.Objective = new Vector3(106, 11, -61);
        QuestCompTrigger.enabled = true;
        while (!QuestCompTrigger.enter)
        {
            yield return null;
        }
        Joystick.Disable();
        Music.QuestComplete();
        RewardMsg.Open();
        while (!RewardMsg.Okay)
        {
            yield return null;
        }
        // The 200-coin reward is added only after the reward message is confirmed, by writing
        // directly to the shop's coin total.
        Store.Coins = Store.Coins + 200;
        Joystick.enabled = true;
        yield return new WaitForSeconds(1);
        Cam.target = ShopPos;
        yield return new WaitForSeconds(0.5f);
        // The coroutine runs on the shop marker itself, so it keeps going after this object is
        // destroyed.
        ShopMarker.StartCoroutine(ShopMarker.Open());
        yield return new WaitForSeconds(0.5f);
        ShopMsg.Open();
        while (!ShopMsg.Okay)
        {
            yield return null;
        }
        ShopIcon.Enable();
        Cam.target = GameObject.FindWithTag("Player").transform;
        // The same handoff as the first quest: mark this quest "Comp", activate Quest3, spawn it
        // at the origin and destroy this object, which ends this coroutine.
        PlayerPrefs.SetString("Quest2", "Comp");
        PlayerPrefs.SetString("Quest3", "Active");
        Instantiate(Quest3, Vector3.zero, Quaternion.identity);
        Destroy(gameObject);
    }
}
