// Helpers for the tests: each test builds the level (or its own small scene) from the prefs it starts
// at, then plays frames, touches and triggers through the game's own scripts.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    static Play()
    {
        Engine.Level("Level0", Level.Build);
        Engine.Level("Empty", () => { });
        Engine.Level("Island", () => new GameObject("Island"));
    }

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Input.touches = new Touch[0];
        Input.keyDown = null;
        Engine.quit = false;
        Engine.errors.Clear();
    }

    /// <summary>Builds level 0 from these prefs (key, value pairs) and plays its first frames.</summary>
    protected static void Start(params object[] prefs)
    {
        PlayerPrefs.DeleteAll();
        for (int i = 0; i < prefs.Length; i += 2)
            if (prefs[i + 1] is int) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
            else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
        Engine.Load(0);
        Frames(3);
    }

    /// <summary>A small scene of the test's own.</summary>
    protected static void Empty() { Engine.Load(1); }

    protected static void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }
    protected static void Seconds(float seconds) { Frames((int)Math.Round(seconds / 0.02f)); }

    /// <summary>Plays frames until the condition holds, failing after the given seconds.</summary>
    protected static void Until(Func<bool> condition, float seconds = 30)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < seconds / 0.02f, "timed out");
            Engine.Frame();
        }
    }

    /// <summary>Holds one finger for a frame of that many physics steps, moving it as it goes.</summary>
    protected static void Touch(float x, float y, TouchPhase phase, float dx = 0, float dy = 0, int steps = 1)
    {
        Input.touches = new[] { new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = phase } };
        Engine.Frame(steps);
        Input.touches = new Touch[0];
    }

    protected static void Tap(float x, float y) { Touch(x, y, TouchPhase.Began); Touch(x, y, TouchPhase.Ended); Frames(1); }
    protected static void Tap(GUITexture t) { Vector2 p = Centre(t); Tap(p.x, p.y); }
    protected static void Okay() { Tap(Level.OkayX * Screen.width, Level.OkayY * Screen.height); }

    protected static Vector2 Centre(GUITexture t)
    {
        return new Vector2(t.transform.position.x * Screen.width + t.pixelInset.x + t.pixelInset.width / 2,
            t.transform.position.y * Screen.height + t.pixelInset.y + t.pixelInset.height / 2);
    }

    protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    protected static ShipControl Player { get { return GameObject.FindWithTag("Player").GetComponent<ShipControl>(); } }
    protected static int Count(string name) { return Objects(name).Length; }
    protected static GameObject[] Objects(string name) { return Engine.Objects.Where(g => g.name == name).ToArray(); }

    /// <summary>Plays frames and counts the new objects of that name that were about in any of them.</summary>
    protected static int Fired(string name, float seconds)
    {
        var seen = new System.Collections.Generic.HashSet<GameObject>(Objects(name));
        int before = seen.Count;
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            Engine.Frame();
            seen.UnionWith(Objects(name));
        }
        return seen.Count - before;
    }

    /// <summary>Puts the player's ship where the transform is and lets the trigger see it.</summary>
    protected static void Sail(Component to, int frames = 2)
    {
        Player.rigidbody.velocity = Vector3.zero;
        Player.transform.position = to.transform.position;
        Frames(frames);
    }

    /// <summary>A ball of this name (CannonBallN(Clone) or CannonBall(Clone)) put where the target is,
    /// just above the water.</summary>
    protected static GameObject Shoot(string name, Component at)
    {
        var ball = (GameObject)UnityEngine.Object.Instantiate(Player.Cannons.CannonBall.gameObject, at.transform.position + new Vector3(0, .8f, 0), Quaternion.identity);
        ball.name = name;
        return ball;
    }
}
