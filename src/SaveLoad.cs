/*
 * Keeps the player's checkpoint, ship stats and coins in PlayerPrefs and rebuilds the scene from
 * them. Start calls Load, which picks the ship prefab from CurrentShip and instantiates it at the
 * checkpoint stored under Location. Load then starts Loadinfo, which a frame later copies Health,
 * Ammo and Coins onto the new ship and the shop. Load also re-creates quests whose saved state is
 * active and starts background music. Each frame, Update checks the ten checkpoints, and each one
 * whose hit flag is set records its number and calls Saveinfo.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveLoad : MonoBehaviour
{
    /// <summary>
    /// Prefab that Load instantiates; the inspector value stays in use when CurrentShip holds
    /// anything other than 1 to 4.
    /// </summary>
    public GameObject Spawn;
    public GameObject Ship1;
    public GameObject Ship2;
    public GameObject Ship3;
    public GameObject Ship4;
    public ShipControl Player;
    public Cannons PlayerCannons;
    public Shop Store;
    public Checkpoint Savepoint1;
    public Checkpoint Savepoint2;
    public Checkpoint Savepoint3;
    public Checkpoint Savepoint4;
    public Checkpoint Savepoint5;
    public Checkpoint Savepoint6;
    public Checkpoint Savepoint7;
    public Checkpoint Savepoint8;
    public Checkpoint Savepoint9;
    public Checkpoint Savepoint10;
    public GameObject Quest0;
    public GameObject Quest1;
    public GameObject Quest2;
    public GameObject Quest3;
    public GameObject Quest4;
    public GameObject Quest5;
    public GameObject Quest6;
    public GameObject Quest7;
    public MusicMan Music;
    
    public virtual void Start()
    {
        Load();
    }

    public virtual void Update()
    {
        // The checks are independent, so if several checkpoints report hit in one frame, each one
        // saves and the highest number is the Location left stored; a flag that stays set saves
        // again every frame.
        if (Savepoint1.hit)
        {
            PlayerPrefs.SetInt("Location", 1);
            this.Saveinfo();
        }

        if (Savepoint2.hit)
        {
            PlayerPrefs.SetInt("Location", 2);
            this.Saveinfo();
        }

        if (Savepoint3.hit)
        {
            PlayerPrefs.SetInt("Location", 3);
            this.Saveinfo();
        }

        if (Savepoint4.hit)
        {
            PlayerPrefs.SetInt("Location", 4);
            this.Saveinfo();
        }

        if (Savepoint5.hit)
        {
            PlayerPrefs.SetInt("Location", 5);
            this.Saveinfo();
        }

        if (Savepoint6.hit)
        {
            PlayerPrefs.SetInt("Location", 6);
            this.Saveinfo();
        }

        if (Savepoint7.hit)
        {
            PlayerPrefs.SetInt("Location", 7);
            this.Saveinfo();
        }

        if (Savepoint8.hit)
        {
            PlayerPrefs.SetInt("Location", 8);
            this.Saveinfo();
        }

        if (Savepoint9.hit)
        {
            PlayerPrefs.SetInt("Location", 9);
            this.Saveinfo();
        }

        if (Savepoint10.hit)
        {
            PlayerPrefs.SetInt("Location", 10);
            this.Saveinfo();
        }
    }

    /// <summary>
    /// Runs once, from Start; CurrentShip and Location read 0 when their keys have never been set.
    /// </summary>
    public virtual void Load()
    {
        if (PlayerPrefs.GetInt("CurrentShip") == 1)
        {
            Spawn = Ship1;
        }

        if (PlayerPrefs.GetInt("CurrentShip") == 2)
        {
            Spawn = Ship2;
        }

        if (PlayerPrefs.GetInt("CurrentShip") == 3)
        {
            Spawn = Ship3;
        }

        if (PlayerPrefs.GetInt("CurrentShip") == 4)
        {
            Spawn = Ship4;
        }

        // Location 0 spawns at the first checkpoint but, unlike 1 to 10, starts no Loadinfo, so
        // the ship keeps its prefab's Health and Ammo and Store keeps its own Coins.
        if (PlayerPrefs.GetInt("Location") == 0)
        {
            Instantiate(Spawn, Savepoint1.location, Quaternion.identity);
        }

        if (PlayerPrefs.GetInt("Location") == 1)
        {
            Instantiate(Spawn, Savepoint1.location, Quaternion.identity);
            StartCoroutine(Loadinfo());
        }

        if (PlayerPrefs.GetInt("Location") == 2)
        {
            Instantiate(Spawn, Savepoint2.location, Quaternion.identity);
            StartCoroutine(Loadinfo());
        }

        if (PlayerPrefs.GetInt("Location") == 3)
        {
            Instantiate(Spawn, Savepoint3.location, Quaternion.identity);
            StartCoroutine(Loadinfo());
        }

        if (PlayerPrefs.GetInt("Location") == 4)
        {
            Instantiate(Spawn, Savepoint4.location, Quaternion.identity);
            StartCoroutine(Loadinfo());
        }

        if (PlayerPrefs.GetInt("Location") == 5)
        {
            Instantiate(Spawn, Savepoint5.location, Quaternion.identity);
            StartCoroutine(Loadinfo());
        }

        if (PlayerPrefs.GetInt("Location") == 6)
        {
            Instantiate(Spawn, Savepoint6.location, Quaternion.identity);
            StartCoroutine(Loadinfo());
        }

        if (PlayerPrefs.GetInt("Location") == 7)
        {
            Instantiate(Spawn, Savepoint7.location, Quaternion.identity);
            StartCoroutine(Loadinfo());
        }

        if (PlayerPrefs.GetInt("Location") == 8)
        {
            Instantiate(Spawn, Savepoint8.location, Quaternion.identity);
            StartCoroutine(Loadinfo());
        }

        if (PlayerPrefs.GetInt("Location") == 9)
        {
            Instantiate(Spawn, Savepoint9.location, Quaternion.identity);
            StartCoroutine(Loadinfo());
        }

        if (PlayerPrefs.GetInt("Location") == 10)
        {
            Instantiate(Spawn, Savepoint10.location, Quaternion.identity);
            StartCoroutine(Loadinfo());
        }

        // Each quest block first removes a copy already in the scene, found by Unity's (Clone)
        // name suffix, then instantiates a fresh one at the origin; Quest0 is placed only while
        // its key holds no string.
        if (PlayerPrefs.GetString("Quest0") == "")
        {
            Destroy(GameObject.Find("Quest0(Clone)"));
            Instantiate(Quest0, Vector3.zero, Quaternion.identity);
        }

        if (PlayerPrefs.GetString("Quest1") == "Active")
        {
            Destroy(GameObject.Find("Quest1(Clone)"));
            Instantiate(Quest1, Vector3.zero, Quaternion.identity);
        }

        if (PlayerPrefs.GetString("Quest2") == "Active")
        {
            Destroy(GameObject.Find("Quest2(Clone)"));
            Instantiate(Quest2, Vector3.zero, Quaternion.identity);
        }

        // Quests 3, 4 and 6 are restored for Active or Active2, and quests 1, 2, 5 and 7 only for
        // Active; any other stored value leaves the quest unspawned.
        if (PlayerPrefs.GetString("Quest3") == "Active" || PlayerPrefs.GetString("Quest3") == "Active2")
        {
            Destroy(GameObject.Find("Quest3(Clone)"));
            Instantiate(Quest3, Vector3.zero, Quaternion.identity);
        }

        if (PlayerPrefs.GetString("Quest4") == "Active" || PlayerPrefs.GetString("Quest4") == "Active2")
        {
            Destroy(GameObject.Find("Quest4(Clone)"));
            Instantiate(Quest4, Vector3.zero, Quaternion.identity);
        }

        if (PlayerPrefs.GetString("Quest5") == "Active")
        {
            Destroy(GameObject.Find("Quest5(Clone)"));
            Instantiate(Quest5, Vector3.zero, Quaternion.identity);
        }

        if (PlayerPrefs.GetString("Quest6") == "Active" || PlayerPrefs.GetString("Quest6") == "Active2")
        {
            Destroy(GameObject.Find("Quest6(Clone)"));
            Instantiate(Quest6, Vector3.zero, Quaternion.identity);
        }

        if (PlayerPrefs.GetString("Quest7") == "Active")
        {
            Destroy(GameObject.Find("Quest7(Clone)"));
            Instantiate(Quest7, Vector3.zero, Quaternion.identity);
        }

        // Music starts only when Quest0 holds a value, the opposite case of the Quest0 block
        // above; the coroutine runs on the MusicMan component, so it is tied to that object's
        // lifetime.
        if (PlayerPrefs.GetString("Quest0") != "")
        {
            Music.StartCoroutine(Music.PlayBackground());

        }
    }

    /// <summary>
    /// Looks up the Player-tagged object on each call, because the spawned ship is a clone that no
    /// inspector field references, then writes its Health, its Ammo and the shop's Coins.
    /// </summary>
    public virtual void Saveinfo()
    {
        Player = GameObject.FindWithTag("Player").GetComponent<ShipControl>();
        PlayerCannons = GameObject.FindWithTag("Player").GetComponent<Cannons>();
        PlayerPrefs.SetInt("Health", Player.Health);
        PlayerPrefs.SetInt("Ammo", PlayerCannons.Ammo);
        PlayerPrefs.SetInt("Coins", Store.Coins);
        // Plays the AudioSource attached to this object after each save.
        audio.Play();
    }

    public virtual System.Collections.IEnumerator Loadinfo()
    {
        // Waits one frame after Load's Instantiate, then finds the Player-tagged ship and writes
        // onto it the same three keys that Saveinfo stores.
        yield return null;
        Player = GameObject.FindWithTag("Player").GetComponent<ShipControl>();
        PlayerCannons = GameObject.FindWithTag("Player").GetComponent<Cannons>();
        Player.Health = PlayerPrefs.GetInt("Health");
        PlayerCannons.Ammo = PlayerPrefs.GetInt("Ammo");
        Store.Coins = PlayerPrefs.GetInt("Coins");
    }
}
