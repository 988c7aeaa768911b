// The host's part of the game: registers and builds level 0, then plays standard input one line at a
// time (touch N x1 y1 [x2 y2 ...] | wait N | key K) and prints a status line after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// An optional first argument opens a PlayerPrefs file. Level0 is registered with Level.Build
    /// as its builder and then loaded as level 0.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Length > 0) PlayerPrefs.Open(args[0]);
        Engine.Level("Level0", Level.Build);
        Engine.Load(0);
        // Held keeps the positions from the previous line, with list index used as fingerId.
        // Frames counts every frame run, so Status can report time.
        var held = new List<Vector2>();
        int frames = 0;
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            var word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped.
            if (word.Length == 0 || word[0].StartsWith("#")) continue;
            // A key line plays one frame. A touch or wait line plays word[1] frames. A touch line
            // with no coordinates lifts every finger.
            int count = word[0] == "key" ? 1 : int.Parse(word[1]);
            var fingers = new List<Vector2>();
            for (int i = 2; word[0] == "touch" && i + 1 < word.Length; i += 2)
                fingers.Add(new Vector2(float.Parse(word[i], CultureInfo.InvariantCulture), float.Parse(word[i + 1], CultureInfo.InvariantCulture)));
            // Fingers that this line no longer holds end for one frame first.
            if (held.Count > fingers.Count)
            {
                // Kept fingers stay Stationary and the dropped ones end, then held is trimmed to
                // the new count.
                Input.touches = held.Select((p, i) => new Touch { fingerId = i, position = p, phase = i < fingers.Count ? TouchPhase.Stationary : TouchPhase.Ended }).ToArray();
                Engine.Frame();
                frames++;
                held = held.Take(fingers.Count).ToList();
            }
            // The key is down for the first frame only and is cleared after it.
            Input.keyDown = word[0] == "key" ? word[1] : null;
            for (int f = 0; f < count && !Engine.quit; f++, frames++)
            {
                // On the first frame, a new finger begins and a held finger that changed position
                // moves, with its delta taken from the held position. Every later frame is
                // stationary with zero delta.
                Input.touches = fingers.Select((p, i) => new Touch {
                    fingerId = i, position = p,
                    deltaPosition = f == 0 && i < held.Count ? p - held[i] : Vector2.zero,
                    phase = i >= held.Count ? (f == 0 ? TouchPhase.Began : TouchPhase.Stationary)
                        : f == 0 && p.x != held[i].x || f == 0 && p.y != held[i].y ? TouchPhase.Moved : TouchPhase.Stationary }).ToArray();
                Engine.Frame();
                Input.keyDown = null;
                if (f == 0) held = fingers.ToList();
            }
            Console.WriteLine(Status(frames));
        }
    }

    static string Status(int frames)
    {
        // Status finds the player by its tag, and the shop, menu and ticker by the names Build
        // gave them. At 0.02 per frame, 50 frames prints t=1.00.
        var player = GameObject.FindWithTag("Player");
        var ship = player ? player.GetComponent<ShipControl>() : null;
        var store = GameObject.Find("Shop").GetComponent<Shop>();
        var menu = GameObject.Find("Menu").GetComponent<Menu>();
        var quests = string.Join(" ", Enumerable.Range(0, 8).Select(n => "Q" + n + "=" + PlayerPrefs.GetString("Quest" + n)));
        return string.Format(CultureInfo.InvariantCulture, "t={0:F2} ship={1} health={2} ammo={3} coins={4} shop={5} menu={6} ticker=\"{7}\" saved: Location={8} CurrentShip={9} {10}",
            frames * 0.02, ship ? ship.transform.position.ToString() : "-", ship ? ship.Health : 0, ship ? ship.Cannons.Ammo : 0, store.Coins,
            store.Mode, menu.MenuMode, GameObject.Find("Ticker").guiText.text, PlayerPrefs.GetInt("Location"), PlayerPrefs.GetInt("CurrentShip"), quests);
    }
}
