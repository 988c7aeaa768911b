/*
 * Places treasure chests at startup for each of the ten PlayerPrefs keys, Treasure1 to Treasure10,
 * whose value is Active. Start tests each key and calls the matching SpawnN method. That method
 * instantiates Chest at TreasureLocN and tells the chest's Treasure component to report under the
 * same key. A Treasure writes Found over its key when the player touches it, so a collected chest
 * is not placed again on the next load.
 */
using System;
using UnityEngine;

[Serializable]
public class TreasureSpawner : MonoBehaviour
{
    public GameObject Chest;
    public GameObject Icon;
    public Transform TreasureLoc1;
    public Transform TreasureLoc2;
    public Transform TreasureLoc3;
    public Transform TreasureLoc4;
    public Transform TreasureLoc5;
    public Transform TreasureLoc6;
    public Transform TreasureLoc7;
    public Transform TreasureLoc8;
    public Transform TreasureLoc9;
    public Transform TreasureLoc10;

    public virtual void Start()
    {
        // The keys are tested independently, so any mix of chests can appear; for example,
        // Treasure4 set to Active puts a chest at TreasureLoc4, and once touched it reads Found,
        // so a later Start skips Spawn4.
        if (PlayerPrefs.GetString("Treasure1") == "Active")
            this.Spawn1();
        if (PlayerPrefs.GetString("Treasure2") == "Active")
            this.Spawn2();
        if (PlayerPrefs.GetString("Treasure3") == "Active")
            this.Spawn3();
        if (PlayerPrefs.GetString("Treasure4") == "Active")
            this.Spawn4();
        if (PlayerPrefs.GetString("Treasure5") == "Active")
            this.Spawn5();
        if (PlayerPrefs.GetString("Treasure6") == "Active")
            this.Spawn6();
        if (PlayerPrefs.GetString("Treasure7") == "Active")
            this.Spawn7();
        if (PlayerPrefs.GetString("Treasure8") == "Active")
            this.Spawn8();
        if (PlayerPrefs.GetString("Treasure9") == "Active")
            this.Spawn9();
        if (PlayerPrefs.GetString("Treasure10") == "Active")
            this.Spawn10();
    }

    /// <summary>
    /// Spawn1 to Spawn10 differ only in their location field and key string; each pair must match,
    /// or a chest would mark a different treasure as found.
    /// </summary>
    public virtual void Spawn1()
    {
        GameObject Clone;
        // Chest must carry a Treasure component, or the lookup below finds none and throws.
        Clone = (GameObject)Instantiate(Chest, TreasureLoc1.position, Quaternion.identity);
        // Overrides whatever SaveString the Chest prefab carries, binding this clone to the
        // Treasure1 key before the player can reach it.
        Clone.GetComponent<Treasure>().SaveString = "Treasure1";
    }

    public virtual void Spawn2()
    {
        GameObject Clone;
        Clone = (GameObject)Instantiate(Chest, TreasureLoc2.position, Quaternion.identity);
        Clone.GetComponent<Treasure>().SaveString = "Treasure2";
    }

    public virtual void Spawn3()
    {
        GameObject Clone;
        Clone = (GameObject)Instantiate(Chest, TreasureLoc3.position, Quaternion.identity);
        Clone.GetComponent<Treasure>().SaveString = "Treasure3";
    }

    public virtual void Spawn4()
    {
        GameObject Clone;
        Clone = (GameObject)Instantiate(Chest, TreasureLoc4.position, Quaternion.identity);
        Clone.GetComponent<Treasure>().SaveString = "Treasure4";
    }

    public virtual void Spawn5()
    {
        GameObject Clone;
        Clone = (GameObject)Instantiate(Chest, TreasureLoc5.position, Quaternion.identity);
        Clone.GetComponent<Treasure>().SaveString = "Treasure5";
    }

    public virtual void Spawn6()
    {
        GameObject Clone;
        Clone = (GameObject)Instantiate(Chest, TreasureLoc6.position, Quaternion.identity);
        Clone.GetComponent<Treasure>().SaveString = "Treasure6";
    }

    public virtual void Spawn7()
    {
        GameObject Clone;
        Clone = (GameObject)Instantiate(Chest, TreasureLoc7.position, Quaternion.identity);
        Clone.GetComponent<Treasure>().SaveString = "Treasure7";
    }

    public virtual void Spawn8()
    {
        GameObject Clone;
        Clone = (GameObject)Instantiate(Chest, TreasureLoc8.position, Quaternion.identity);
        Clone.GetComponent<Treasure>().SaveString = "Treasure8";
    }

    public virtual void Spawn9()
    {
        GameObject Clone;
        Clone = (GameObject)Instantiate(Chest, TreasureLoc9.position, Quaternion.identity);
        Clone.GetComponent<Treasure>().SaveString = "Treasure9";
    }

    public virtual void Spawn10()
    {
        GameObject Clone;
        Clone = (GameObject)Instantiate(Chest, TreasureLoc10.position, Quaternion.identity);
        Clone.GetComponent<Treasure>().SaveString = "Treasure10";
    }
}
