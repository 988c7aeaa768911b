/*
 * Points the minimap at one location and hides the 3D objective marker. Once the player reaches
 * the quest trigger, it shows a message with the joystick frozen, then points the minimap at a
 * second location.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class QuestTBC : MonoBehaviour
{
    public FloatingJoystick Joystick;

    public MiniMap Map;

    public MusicMan Music;

    public QuestTrigger QuestTrigger;

    public QuestMessage QuestMsg;

    public MeshRenderer QuestMarker;

    public virtual IEnumerator Start()
    {
        Joystick = GameObject.Find("Joystick").GetComponent<FloatingJoystick>();
        Map = GameObject.Find("Map").GetComponent<MiniMap>();
        Music = GameObject.Find("Music").GetComponent<MusicMan>();

        QuestMarker = GameObject.Find("ObjectiveMarker").GetComponent<MeshRenderer>();

        // Enabling the trigger lets its Start play the open animation and then switch its collider
        // on.
        QuestTrigger.enabled = true;
        Map.Objective = new Vector3(-298, 11, -285);
        QuestMarker.enabled = false;

        while (!QuestTrigger.enter)
        {
            yield return null;
        }

        Joystick.Disable();

        QuestMsg.Open();

        while (!QuestMsg.Okay)
        {
            yield return null;
        }

        Joystick.enabled = true;

        Map.Objective = new Vector3(108, 11, -77);
    }
}
