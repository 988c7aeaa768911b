// The quest jobs, the Kraken and the replays, and the branches they rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test calls Start with the prefs it needs, and Start rebuilds level 0 from them. Progress is
/// set up only through those key-value pairs, and the test reads the outcome back from PlayerPrefs,
/// enabled flags, the Shop's coins and the names in each Animation's played field.
/// </summary>
public class QuestTests : Play
{
    static MusicMan Music { get { return Find<MusicMan>("Music"); } }
    /// <summary>
    /// The Shop is read afresh on each use, so a test takes a copy before a reward and compares it
    /// after the reward.
    /// </summary>
    static int Coins { get { return Find<Shop>("Shop").Coins; } }
    /// <summary>
    /// Finds the quest's instantiated copy, whose object name is the given name with (Clone)
    /// appended.
    /// </summary>
    static T Quest<T>(string name) where T : Component { return Find<T>(name + "(Clone)"); }

    /// <summary>Sails into the trigger, and out and in again, until the quest shows that it saw the arrival.</summary>
    static void Enter(Component trigger, Func<bool> seen)
    {
        // Each round teleports in with Sail, which zeroes the velocity and plays 2 frames. If the
        // arrival is not seen, the ship moves out and waits 10 frames. With at most 150 rounds of
        // 12 frames at 0.02 s each, the loop plays for at most about 36 seconds.
        for (int i = 0; !seen(); i++)
        {
            Assert.True(i < 150, "not seen at " + trigger.name);
            Sail(trigger);
            if (seen()) return;
            // Moving 10 units off along x lets the physics step drop the pair from its touching
            // set. Without that, the next Sail would send no fresh OnTriggerEnter, because entry
            // is reported only for a new pair.
            Player.transform.position = trigger.transform.position + new Vector3(10, 0, 0);
            Frames(10);
        }
    }

    /// <summary>
    /// A Message counts as open when its last played clip is MessageOpen. Any other component
    /// counts as open when its clip is QuestMessageOpen.
    /// </summary>
    static bool Opened(Component message) { return message.GetComponent<Animation>().played == (message is Message ? "MessageOpen" : "QuestMessageOpen"); }

    /// <summary>Waits for the message to open and touches its okay button.</summary>
    static void Confirm(Component message)
    {
        // 40 seconds allows up to 2000 frames. Okay then taps the fixed okay point on the screen
        // and plays one more frame.
        Until(() => Opened(message), 40);
        Okay();
    }

    /// <summary>Reaches the trigger and confirms the message that it opens.</summary>
    static void Reach(Component trigger, Component message)
    {
        // The seen condition is the message opening, so the sailing loop stops as soon as the
        // quest reacts to the arrival.
        Enter(trigger, () => Opened(message));
        Okay();
    }

    /// <summary>The quest stored how it ended and handed over to the next one; with an icon, a second
    /// later the icon shows its bronze star.</summary>
    static void Handed(string quest, string end, string next, string icon = null)
    {
        // Seconds(1.1f) rounds 1.1 / 0.02 to 55 frames before the icon's Bstar scale is checked
        // for 0.3.
        if (icon != null)
        {
            Seconds(1.1f);
            Assert.Equal(0.3f, Find<QuestIcon>(icon).Bstar.localScale.x);
        }
        Assert.Equal(end, PlayerPrefs.GetString(quest));
        Assert.Equal("Active", PlayerPrefs.GetString(next));
        Assert.NotNull(GameObject.Find(next + "(Clone)"));
    }

    /// <summary>Lowers Ramirez to 10 health and, once he escapes, puts him in the escape area.</summary>
    static void Escape(RamirezDestroyer ramirez, EnemyAreaTrigger area)
    {
        // Setting Health to 10 is what starts the escape, as the Quest1 test asserts. The 2 frames
        // after the teleport give the physics step time to report the escape area's trigger.
        ramirez.Health = 10;
        Until(() => ramirez.escape);
        ramirez.transform.position = area.transform.position;
        Frames(2);
    }

    [Fact]
    public void TheTutorialPlaysTheIntroAndEachMessageThenStartsQuest1()
    {
        // With no quest keys set, the level starts the tutorial, Quest0.
        Start();
        var q = Quest<Quest0>("Quest0");
        Assert.Equal("PreIntro", q.animation.played);
        Assert.False(q.Joystick.enabled);
        Assert.True(Player.Animate);
        Assert.Equal("GuiDisable", q.Hud.animation.played);
        // The first okay leaves the pre-intro, and the Intro clip then plays.
        Okay();
        Assert.Equal("Intro", q.animation.played);
        // A tap in a frame that runs no physics step still confirms a message.
        Until(() => Opened(q.WelcomeMsg), 40);
        Touch(Level.OkayX * Screen.width, Level.OkayY * Screen.height, TouchPhase.Began, steps: 0);
        // Touches are cleared after the zero-step frame, so this frame is where the game is
        // expected to act on the tap.
        Frames(1);
        Assert.True(q.Joystick.enabled);
        Assert.False(Player.Animate);
        Assert.Equal("MessageOpen", q.NavMsg.played);
        Player.transform.position = new Vector3(0, 0, 12);
        Confirm(q.MapMsg);
        // Arrival at the tutorial trigger is detected by the save message opening, and by then the
        // camera targets SavePoint1.
        Enter(q.QuestTrigger, () => Opened(q.SaveMsg));
        Assert.Equal("SavePoint1", q.Cam.target.name);
        Confirm(q.SaveMsg);
        Confirm(q.SanPedroMsg);
        // One extra frame lets the hand-over to Quest1 run before it is checked and Quest0's copy
        // is found gone.
        Frames(1);
        Handed("Quest0", "Comp", "Quest1");
        Assert.Null(GameObject.Find("Quest0(Clone)"));
        // Engine.errors is cleared by the Play constructor, so it is empty only if no script error
        // came up during this run.
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Quest1ClosesTheGateRamirezAttacksThenEscapesAndQuest2Starts()
    {
        Start("Quest0", "Comp", "Quest1", "Active");
        var q = Quest<Quest1>("Quest1");
        // A health of 1000 keeps the player afloat through the fighting that follows.
        Player.Health = 1000;
        // 40 frames is 0.8 seconds. Within that time the gate's Gate1 has to swing to a local y
        // angle of 270 or more.
        Frames(40);
        Assert.False(q.Lighthouse.enabled);
        Assert.True(q.SanPedroGate.Gate1.localEulerAngles.y >= 270);
        Assert.False(q.Ramirez.enabled);
        // The arrival is seen when the joystick is turned off, and the camera now follows
        // RamirezTrans.
        Enter(q.QuestTrigger, () => !q.Joystick.enabled);
        Assert.Same(q.RamirezTrans, q.Cam.target);
        Confirm(q.QuestMsg);
        Confirm(q.CombatMsg);
        Assert.True(q.Ramirez.enabled);
        // The player is placed 20 units towards negative x. After 40 frames the forward x of
        // q.RamirezTrans must be below -0.2, meaning it has turned towards the player.
        Player.transform.position = q.RamirezTrans.position + new Vector3(-20, 0, 0);
        Frames(40);
        Assert.True(q.RamirezTrans.forward.x < -0.2f);
        // A further second at full health must not start the escape.
        Seconds(1);
        Assert.False(q.Ramirez.escape);
        q.Ramirez.Health = 10;
        Until(() => q.Ramirez.escape);
        Assert.Equal("SpeechBubble", q.EscapeSpeech.played);
        // No frame is played between the two counts, so both extra CannonBall1 copies come from
        // this single RamirezFire message.
        int balls = Count("CannonBall1(Clone)");
        q.gameObject.SendMessage("RamirezFire");
        Assert.Equal(balls + 2, Count("CannonBall1(Clone)"));
        Confirm(q.ReturnMsg);
        Frames(1);
        Assert.True(q.Lighthouse.enabled);
        Handed("Quest1", "Comp", "Quest2");
    }

    [Fact]
    public void Quest2EscortsTheCargoPaysAndOpensTheShop()
    {
        Start("Quest0", "Comp", "Quest1", "Comp", "Quest2", "Active");
        var q = Quest<Quest2>("Quest2");
        Player.Health = 1000;
        Enter(q.GateTrigger, () => Find<Gate>("SanPedroGate").Opened);
        Reach(q.SanPedroTrigger, q.QuestMsg);
        Sail(q.GateTrigger);
        Player.transform.position = Vector3.zero;
        Confirm(q.MapMsg1);
        Reach(q.CargoTrigger, q.CargoMsg);
        // The supplies speech has to have started before the enemies are sunk. After Enemy1 alone
        // only the supplies speech shows, and the return speech waits for Enemy2.
        Until(() => q.SuppliesSpeech.played != null);
        q.Enemy1.Health = 0;
        Seconds(1);
        Assert.Equal("SpeechBubble", q.SuppliesSpeech.played);
        Assert.Null(q.ReturnSpeech.played);
        q.Enemy2.Health = 0;
        Until(() => q.ReturnSpeech.played != null);
        // Coins are taken while the reward message is still closed, so the +200 is counted from
        // the okay on that message.
        int coins = Coins;
        Enter(q.QuestCompTrigger, () => Opened(q.RewardMsg));
        Assert.True(Music.Drums.isPlaying);
        Okay();
        Assert.Equal(coins + 200, Coins);
        Confirm(q.ShopMsg);
        Frames(1);
        Assert.True(GameObject.Find("ShopTrigger").collider.enabled);
        Assert.True(Find<GUITexture>("ShopIcon").enabled);
        Handed("Quest2", "Comp", "Quest3");
    }

    [Fact]
    public void Quest3EndsWhenRamirezReachesTheEscapeAreaAndPaysWithTreasures()
    {
        // Quest1 and Quest2 keys are left unset, which shows that Quest3 starts from its own key
        // alone.
        Start("Quest0", "Comp", "Quest3", "Active");
        var q = Quest<Quest3>("Quest3");
        Player.Health = 1000;
        Reach(q.QuestTrigger, q.QuestMsg);
        // Confirming the quest message moves the key from Active to Active2.
        Assert.Equal("Active2", PlayerPrefs.GetString("Quest3"));
        // Reaching the waypoint is detected through the minimap objective moving to x -187.
        Enter(q.WaypointTrigger, () => Find<MiniMap>("Map").Objective.x == -187);
        Enter(q.CatanTrigger, () => q.DefendSpeech.played != null);
        Enter(q.RamirezTrigger, () => q.RamirezSpeech.played != null);
        Escape(q.Ramirez, q.EscapeTrigger);
        int coins = Coins;
        Reach(q.QuestCompTrigger, q.QuestCompMsg);
        Assert.Equal(coins + 500, Coins);
        // Three chests exist after Quest3 completes, and Treasure3 is set to Active.
        Assert.Equal(3, Count("Chest(Clone)"));
        Assert.Equal("Active", PlayerPrefs.GetString("Treasure3"));
        Handed("Quest3", "Comp1", "Quest4", "QuestIconCatan");
    }

    [Fact]
    public void Quest4EndsWhenLastShipSinksAndThePlayerReachesTheTrigger()
    {
        Start("Quest0", "Comp", "Quest4", "Active");
        var q = Quest<Quest4>("Quest4");
        Player.Health = 1000;
        Reach(q.QuestTrigger, q.QuestMsg);
        Enter(q.StartTrigger, () => Find<MiniMap>("Map").Objective.x == 470);
        Enter(q.EventTrigger, () => q.WhyAttackSpeech.animation.played != null);
        Assert.Same(Player.transform, q.WhyAttackSpeech.Target);
        // After 4 seconds, with LastShip still afloat, reaching the completion trigger must not
        // open its message. Sinking LastShip is what allows the completion.
        Seconds(4);
        Sail(q.QuestCompTrigger);
        Assert.False(Opened(q.QuestCompMsg));
        q.LastShip.Health = 0;
        Reach(q.QuestCompTrigger, q.QuestCompMsg);
        Handed("Quest4", "Comp1", "Quest5", "QuestIconTikenharu");
    }

    [Fact]
    public void TheKrakenFightStrikesNearThePlayerTakesHitsAndEndsQuest5()
    {
        Start("Quest0", "Comp", "Quest5", "Active");
        var q = Quest<Quest5>("Quest5");
        var boss = q.Kraken;
        Player.Health = 1000;
        Enter(q.QuestTrigger, () => boss.Kraken.KrakenCam.played != null);
        Until(() => boss.Kraken.animation.played == "Dive");
        // One tentacle comes down within 0.1 units of the player, and the next lands 20 units
        // away, compared to 3 decimal places.
        Until(() => Vector3.Distance(boss.Tenticles[0].transform.position, Player.transform.position) < 0.1f);
        Assert.Equal(20, Vector3.Distance(boss.Tenticles[1].transform.position, Player.transform.position), 3);
        // 2.9 seconds is 145 frames, by the end of which the strike has taken 30 of the 1000
        // health and left one explosion.
        Seconds(2.9f);
        Assert.Equal(970, Player.Health);
        Assert.Equal(1, Count("Explosion(Clone)"));
        // Shots count only once the Kraken's collider centre is back at y 0 and it has roared.
        Until(() => boss.Kraken.Col.center.y == 0);
        Until(() => boss.Kraken.animation.played == "Roar");
        // Each ball is placed 0.8 units above boss.Hit, and 2 frames let the trigger see it.
        // Defeat must stay false until all three have landed, then turn true within 1 second,
        // which is 50 frames.
        for (int hit = 0; hit < 3; hit++)
        {
            Assert.False(boss.Defeat);
            Shoot("CannonBall1(Clone)", boss.Hit);
            Frames(2);
        }
        Until(() => boss.Defeat, 1);
        Assert.Equal("Die", boss.Kraken.animation.played);
        int coins = Coins;
        Reach(q.QuestCompTrigger, q.QuestCompMsg);
        Assert.Equal(coins + 500, Coins);
        // Four chests now exist, and Treasure7 is set to Active.
        Assert.Equal(4, Count("Chest(Clone)"));
        Assert.Equal("Active", PlayerPrefs.GetString("Treasure7"));
        Handed("Quest5", "Comp1", "Quest6");
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheKrakenCountsOnlyHitsWhileItIsUpAndDivesBetweenRounds()
    {
        Start("Quest0", "Comp", "Quest5", "Active");
        var boss = Quest<Quest5>("Quest5").Kraken;
        Player.Health = 1000;
        // The fight coroutine is started directly, without the player entering the quest trigger.
        boss.StartCoroutine(boss.Fight());
        Seconds(8);
        // A ball 8 seconds into the fight leaves Health at 3.
        Shoot("CannonBall1(Clone)", boss.Hit);
        Frames(2);
        Assert.Equal(3, boss.Health);
        Until(() => boss.Kraken.Col.center.y == 0, 10);
        // Once the collider centre is at y 0, the same shot brings Health down to 2 within 3
        // seconds.
        Shoot("CannonBall1(Clone)", boss.Hit);
        Frames(2);
        Until(() => boss.Health == 2, 3);
        // While diving, the collider centre drops to y -5. Health stays at 2 through the dive and
        // the Kraken is not defeated.
        Until(() => boss.Kraken.Diving, 5);
        Assert.Equal(-5, boss.Kraken.Col.center.y);
        Assert.Equal(2, boss.Health);
        Assert.False(boss.Defeat);
    }

    [Fact]
    public void Quest6PlaysVayneOnceThenTheFadeRewardAndRamirezBattle()
    {
        Start("Quest0", "Comp", "Quest6", "Active");
        var q = Quest<Quest6>("Quest6");
        Player.Health = 1000;
        Enter(q.VayneTrigger, () => q.VayneEncountered);
        Until(() => q.VayneShip.enabled, 20);
        Until(() => q.Joystick.enabled, 10);
        // Sailing into the Vayne trigger a second time must leave the joystick on, so the
        // encounter plays only once.
        Sail(q.VayneTrigger);
        Frames(5);
        Assert.True(q.Joystick.enabled);
        int coins = Coins;
        Enter(q.QuestTrigger, () => !q.Joystick.enabled);
        // The map stays hidden until the fade has reached full alpha and the reward message has
        // been confirmed.
        Until(() => q.Fade.color.a >= 1, 10);
        Assert.False(q.Map.enabled);
        Confirm(q.RewardMsg);
        Assert.True(q.Map.enabled);
        Assert.Equal(coins + 500, Coins);
        Confirm(q.QuestMsg);
        Assert.Equal("Active2", PlayerPrefs.GetString("Quest6"));
        Enter(q.StartTrigger, () => Find<MiniMap>("Map").Objective.z == 291);
        Enter(q.RamirezTrigger, () => q.RamirezSpeech.played != null);
        Escape(q.Ramirez, q.EscapeTrigger);
        Reach(q.QuestCompTrigger, q.QuestCompMsg);
        // 1000 here is 500 from the reward message plus 500 for completing the quest, both counted
        // from the one copy taken before the fade.
        Assert.Equal(coins + 1000, Coins);
        Assert.Equal(3, Count("Chest(Clone)"));
        Handed("Quest6", "Comp1", "Quest7", "QuestIconTerasia");
    }

    [Fact]
    public void TheFinalQuestShowsItsMessageAndTheDefaultQuestWaitsForQuest4()
    {
        Start("Quest0", "Comp", "Quest7", "Active");
        // The Quest7 key brings up a QuestTBC component, found on the Quest7 copy.
        var tbc = Quest<QuestTBC>("Quest7");
        Frames(1);
        Assert.False(Find<MeshRenderer>("ObjectiveMarker").enabled);
        Assert.Equal(-298, tbc.Map.Objective.x);
        Reach(tbc.QuestTrigger, tbc.QuestMsg);
        Assert.True(tbc.Joystick.enabled);
        // Confirming the message moves the objective from x -298 to x 108 and turns the joystick
        // back on.
        Assert.Equal(108, tbc.Map.Objective.x);

        Level.Gate("Gate", 0, -80);
        // A QuestDefault is built whose next quest is a QuestTBC named Next, and it is placed at
        // the origin.
        var quest = (GameObject)UnityEngine.Object.Instantiate(Level.Quest<QuestDefault>("QuestDefault", Level.Quest<QuestTBC>("Next", null, 8), 9), Vector3.zero, Quaternion.identity);
        var q = quest.GetComponent<QuestDefault>();
        // While CurrentQuest is unset, the trigger stays off through 2 seconds. Setting
        // CurrentQuest to Quest4 lets it fire.
        Seconds(2);
        Assert.False(q.QuestTrigger.enabled);
        PlayerPrefs.SetString("CurrentQuest", "Quest4");
        Reach(q.QuestTrigger, q.QuestMsg);
        Enter(q.StartTrigger, () => q.QuestCompTrigger.enabled);
        Reach(q.QuestCompTrigger, q.QuestCompMsg);
        Frames(1);
        // Completing the default quest advances CurrentQuest from Quest4 to Quest5, brings up
        // Next's copy and destroys the quest object itself.
        Assert.Equal("Quest5", PlayerPrefs.GetString("CurrentQuest"));
        Assert.NotNull(GameObject.Find("Next(Clone)"));
        Assert.False(quest);
    }

    [Fact]
    public void QuestsResumeAtActive2AndIdleWhileTheirKeyIsUnset()
    {
        // Each pair is a quest key resumed at Active2 and the objective x the map must show for
        // it.
        foreach (var resume in new[] { new object[] { "Quest3", -74f }, new object[] { "Quest4", 250f }, new object[] { "Quest6", -334f } })
        {
            Start("Quest0", "Comp", resume[0], "Active2");
            // The component type is looked up by the key's name, and the QuestTrigger field is
            // read through reflection.
            var type = typeof(Quest3).Assembly.GetType((string)resume[0]);
            var script = GameObject.Find(resume[0] + "(Clone)").GetComponent(type);
            Assert.False(((QuestTrigger)type.GetField("QuestTrigger").GetValue(script)).enabled);
            Assert.Equal((float)resume[1], Find<MiniMap>("Map").Objective.x);
        }

        // The prefs left by the last Start have no Quest2 key, so this Quest2 copy keeps its
        // trigger off until the key becomes Active.
        var idle = (GameObject)UnityEngine.Object.Instantiate(Level.Quest<Quest2>("Idle", null, 2), Vector3.zero, Quaternion.identity);
        Seconds(2);
        Assert.False(idle.GetComponent<Quest2>().SanPedroTrigger.enabled);
        PlayerPrefs.SetString("Quest2", "Active");
        Frames(2);
        Assert.True(idle.GetComponent<Quest2>().SanPedroTrigger.enabled);
    }

    [Fact]
    public void AnIconOpensItsReplayWhichRaisesTheMedal()
    {
        Start("Quest0", "Comp", "Quest3", "Comp1");
        var icon = Find<QuestIcon>("QuestIconCatan");
        // At Comp1 the Catan icon shows only its bronze star, and the Tikenharu icon is fully
        // transparent.
        Assert.Equal(0.3f, icon.Bstar.localScale.x);
        Assert.Equal(0, icon.Sstar.localScale.x);
        Assert.Equal(0, Find<QuestIcon>("QuestIconTikenharu").guiTexture.color.a);
        Tap(Find<GUITexture>("MapButton"));
        // Dragging the map north-west brings Catan's icon onto the screen.
        Touch(700, 300, TouchPhase.Began);
        Touch(720, 275, TouchPhase.Moved, 20, -25);
        // After the drag settles, the icon's position lies within 0 to 1 on both axes.
        Seconds(5);
        Assert.InRange(icon.transform.position.x, 0, 1);
        Assert.InRange(icon.transform.position.y, 0, 1);
        Tap(icon.guiTexture);
        Assert.Equal("DialogOpen", icon.Dialog.played);
        Tap(icon.Okay);
        Assert.Equal("DialogClose", icon.Dialog.played);
        Assert.False(icon.Map.MapMode);
        var replay = Quest<Quest3Replay>("Quest3Replay");
        // The replay places the player near y 2.1. A second later the ship is at y 0, since the
        // physics step stops bodies with gravity at that level.
        Assert.True(Vector3.Distance(new Vector3(-150, 2.1f, -240), Player.transform.position) < 0.5f);
        Seconds(1);
        Assert.Equal(0, Player.transform.position.y);
        Assert.True(Find<MiniMap>("Map").ChallengeActive);
        int coins = Coins;
        Play3(replay);
        Frames(1);
        Assert.Equal(coins + 500, Coins);
        Assert.Equal(0.3f, icon.Sstar.localScale.x);
        Assert.Equal("Comp2", PlayerPrefs.GetString("Quest3"));
        Assert.False(replay);
        Assert.False(Find<MiniMap>("Map").ChallengeActive);
    }

    /// <summary>
    /// These are the Quest3 steps that follow its opening message, shared by both replay tests.
    /// </summary>
    static void Play3(Quest3Replay r)
    {
        Enter(r.CatanTrigger, () => r.DefendSpeech.played != null);
        Enter(r.RamirezTrigger, () => r.RamirezSpeech.played != null);
        Escape(r.Ramirez, r.EscapeTrigger);
        Reach(r.QuestCompTrigger, r.QuestCompMsg);
    }

    [Fact]
    public void EachReplayStepsItsMedalToComp3AndIsDroppedIfThePlayerSinks()
    {
        // The two arrays are indexed together by n, and the prefs key is Quest(n+3).
        var replays = new[] { "Quest3Replay", "Quest4Replay", "Quest5Replay", "Quest6Replay" };
        var icons = new[] { "QuestIconCatan", "QuestIconTikenharu", "QuestIconKraken", "QuestIconTerasia" };
        for (int n = 0; n < 4; n++)
        {
            string key = "Quest" + (n + 3);
            foreach (var step in new[] { "Comp1", "Comp2", "Comp3" })
            {
                Start("Quest0", "Comp", key, step);
                var icon = Find<QuestIcon>(icons[n]);
                // The replay prefab is instantiated straight from the icon, without going through
                // the map.
                var replay = (GameObject)UnityEngine.Object.Instantiate(icon.ReplayQuest, Vector3.zero, Quaternion.identity);
                Frames(1);
                Player.Health = 1000;
                var script = replay.GetComponent(new[] { typeof(Quest3Replay), typeof(Quest4Replay), typeof(Quest5Replay), typeof(Quest6Replay) }[n]);
                if (n == 0) Play3((Quest3Replay)script);
                if (n == 1)
                {
                    var r = (Quest4Replay)script;
                    Enter(r.StartTrigger, () => Find<MiniMap>("Map").Challenge.x == 470);
                    Enter(r.EventTrigger, () => r.WhyAttackSpeech.animation.played != null);
                    r.LastShip.Health = 0;
                    Reach(r.QuestCompTrigger, r.QuestCompMsg);
                }
                if (n == 2)
                {
                    var r = (Quest5Replay)script;
                    // Health is set to 0 before the arrival. The test then goes from the Kraken
                    // camera starting straight to the completion trigger, without shooting.
                    r.Kraken.Health = 0;
                    Enter(r.QuestTrigger, () => r.Kraken.Kraken.KrakenCam.played != null);
                    Reach(r.QuestCompTrigger, r.QuestCompMsg);
                }
                if (n == 3)
                {
                    var r = (Quest6Replay)script;
                    Enter(r.StartTrigger, () => Find<MiniMap>("Map").Challenge.z == 291);
                    Enter(r.RamirezTrigger, () => r.RamirezSpeech.played != null);
                    Escape(r.Ramirez, r.EscapeTrigger);
                    Reach(r.QuestCompTrigger, r.QuestCompMsg);
                }
                Frames(1);
                Assert.False(replay);
                // The medal steps Comp1 to Comp2 and Comp2 to Comp3, and stays at Comp3 when it
                // starts at Comp3.
                Assert.Equal(step == "Comp1" ? "Comp2" : "Comp3", PlayerPrefs.GetString(key));
                Assert.Equal(0.3f, icon.Sstar.localScale.x);
                // Gstar shows 0.3 at the end of every start except Comp1, where it stays at 0.
                Assert.Equal(step == "Comp1" ? 0 : 0.3f, icon.Gstar.localScale.x);
            }
            Start("Quest0", "Comp", key, "Comp1");
            var dropped = (GameObject)UnityEngine.Object.Instantiate(Find<QuestIcon>(icons[n]).ReplayQuest, Vector3.zero, Quaternion.identity);
            Frames(2);
            // Sinking the player 2 frames into the replay must destroy it, end the challenge and
            // leave the key at Comp1.
            Player.Health = 0;
            Frames(2);
            Assert.False(dropped);
            Assert.False(Find<MiniMap>("Map").ChallengeActive);
            Assert.Equal("Comp1", PlayerPrefs.GetString(key));
        }
    }
}
