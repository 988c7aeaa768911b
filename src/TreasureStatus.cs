/*
 * Copies the PlayerPrefs strings Treasure1 to Treasure8 into public fields every frame, so their
 * current values show in the inspector and other scripts can read them; the copy overwrites the
 * fields each frame, so edits made to them do not last.
 */
using System;
using UnityEngine;

[Serializable]
public class TreasureStatus : MonoBehaviour
{
    public string Treasure1Status;
    public string Treasure2Status;
    public string Treasure3Status;
    public string Treasure4Status;
    public string Treasure5Status;
    public string Treasure6Status;
    public string Treasure7Status;
    public string Treasure8Status;

    public virtual void Update()
    {
        Treasure1Status = PlayerPrefs.GetString("Treasure1");
        Treasure2Status = PlayerPrefs.GetString("Treasure2");
        Treasure3Status = PlayerPrefs.GetString("Treasure3");
        Treasure4Status = PlayerPrefs.GetString("Treasure4");
        Treasure5Status = PlayerPrefs.GetString("Treasure5");
        Treasure6Status = PlayerPrefs.GetString("Treasure6");
        Treasure7Status = PlayerPrefs.GetString("Treasure7");
        Treasure8Status = PlayerPrefs.GetString("Treasure8");
    }
}
