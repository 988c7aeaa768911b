// The shop, HUD, menu, map, music and gate jobs and the older scripts, and the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopHudTests : Play
{
    /// <summary>
    /// The shop is looked up on each use, not cached.
    /// </summary>
    static Shop Store { get { return Find<Shop>("Shop"); } }

    static void OpenShop()
    {
        // The coroutine is run directly, bypassing the marker and icon that stay shut before
        // Quest2.
        Store.StartCoroutine(Store.OpenShop());
        Until(() => Store.Mode == "Open");
    }

    [Fact]
    public void TheShopOpensFromItsMarkerOrIconScrollsSnapsAndClosesBack()
    {
        // Quest2 done unlocks the shop's marker and icon.
        Start("Quest0", "Comp", "Quest2", "Comp");
        var marker = GameObject.Find("ShopTrigger");
        Assert.True(marker.collider.enabled);
        Assert.True(Find<GUITexture>("ShopIcon").enabled);
        Sail(marker.transform);
        Assert.Equal("Opening", Store.Mode);
        Until(() => Store.Mode == "Open");
        // While open the main camera draws only layer mask 4 and the GUI is disabled.
        Assert.Equal(4, Camera.main.cullingMask);
        Assert.Equal("GuiDisable", Find<Gui>("GUI").animation.played);
        Player.transform.position = Vector3.zero;
        Touch(600, 320, TouchPhase.Began);
        // A 100-pixel swipe to the left moves the ship row to 0.3, and 30 frames snap it to ship 2
        // at 0.187.
        Touch(500, 320, TouchPhase.Moved, -100, 0);
        Assert.Equal(0.3f, Store.Ships.position.x, 3);
        Frames(30);
        Assert.Equal(2, Store.CurrentShip);
        Assert.Equal(0.187f, Store.Ships.position.x, 3);
        Tap(Find<GUITexture>("ShopButton"));
        Until(() => Store.Mode == "Closed");
        // Closing restores mask 1 and the GUI.
        Assert.Equal(1, Camera.main.cullingMask);
        Assert.Equal("GuiEnable", Find<Gui>("GUI").animation.played);

        // When the shop is opened from map mode, closing it returns the map's mask of 2, not 1.
        Tap(Find<GUITexture>("MapButton"));
        Tap(Find<GUITexture>("ShopIcon"));
        Until(() => Store.Mode == "Open");
        Tap(Find<GUITexture>("ShopButton"));
        Until(() => Store.Mode == "Closed");
        Assert.Equal(2, Camera.main.cullingMask);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheShopSnapsToEachOfFourShipsAndStaysShutBeforeQuest2()
    {
        Start("Quest0", "Comp");
        Assert.False(GameObject.Find("ShopTrigger").collider.enabled);
        Assert.False(Find<ShopIcon>("ShopIcon").enabled);
        OpenShop();
        // Each stop is a start x, the ship it snaps to and the snapped x: from 0.4 it snaps to
        // ship 1 at 0.5, and from -0.5 to ship 4 at -0.454.
        foreach (var stop in new[] { new[] { .4f, 1, .5f }, new[] { .1f, 2, .187f }, new[] { -.2f, 3, -.13f }, new[] { -.5f, 4, -.454f } })
        {
            Store.Ships.position = new Vector3(stop[0], 0, 0);
            Frames(30);
            Assert.Equal((int)stop[1], Store.CurrentShip);
            Assert.Equal(stop[2], Store.Ships.position.x, 3);
        }
    }

    [Fact]
    public void BuyingAShipTakesItsPriceAndPutsItWhereTheOldOneWas()
    {
        Start("Quest0", "Comp", "Quest2", "Comp");
        var ship = Find<Ship>("Ship2");
        Store.Ships.position = new Vector3(.187f, 0, 0);
        Store.CurrentShip = 2;
        Player.transform.position = new Vector3(5, 0, 5);
        // Ship 2 costs 500, so 499 coins bring up the money box at half alpha in place of the
        // confirm dialog.
        Store.Coins = 499;
        Tap(ship.Buy);
        Assert.Equal(.5f, ship.MoneyDialog.color.a);
        Assert.Equal(0, ship.Dialog.color.a);
        Tap(ship.MoneyOkay);
        Assert.Equal(0, ship.MoneyDialog.color.a);
        Store.Coins = 500;
        Tap(ship.Buy);
        Assert.Equal(.5f, ship.Dialog.color.a);
        Tap(ship.Cancel);
        Assert.Equal(0, ship.Dialog.color.a);
        Tap(ship.Buy);
        // Buying spends all 500 coins and saves ship 2.
        Tap(ship.Okay);
        Assert.Equal(0, Store.Coins);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentShip"));
        Assert.Equal(100, Player.MaxHealth);
        // The new ship, with 100 maximum health, replaces the old one where it stood, and only one
        // Player-tagged object remains.
        Assert.Equal(new Vector3(5, 0, 5), Player.transform.position);
        Assert.Equal(1, Engine.Objects.Count(g => g.tag == "Player"));
        // Ship 1 counts as purchased from the start.
        Assert.True(Find<Ship>("Ship1").Purchased && ship.Purchased && !Find<Ship>("Ship3").Purchased);
        // A bought ship's buy button is disabled and its price shows the purchased texture.
        Assert.False(ship.Buy.enabled);
        Assert.Same(ship.PurchasedTexture, ship.Cost.texture);
    }

    [Fact]
    public void TheRefillDialogFillsForTwoHundredCoinsOrShowsTheMoneyBox()
    {
        Start("Quest0", "Comp", "Quest2", "Comp");
        var refill = Store.Refill;
        OpenShop();
        Store.Coins = 200;
        Player.Health = 10;
        Player.Cannons.Ammo = 2;
        // The refill is opened by a tap at screen point (600, 60).
        Tap(600, 60);
        Assert.Equal("Open", refill.Mode);
        Assert.Equal("10/50", refill.HealthText.text);
        Tap(refill.Okay);
        // For 200 coins the ship fills to 50 health and 20 ammo.
        Assert.Equal(50, Player.Health);
        Assert.Equal(20, Player.Cannons.Ammo);
        Assert.Equal(0, Store.Coins);
        Assert.Equal("Closed", refill.Mode);
        Store.Coins = 199;
        Player.Health = 10;
        Tap(600, 60);
        // With 199 coins Okay changes nothing, closes the dialog and shows the money box.
        Tap(refill.Okay);
        Assert.Equal(10, Player.Health);
        Assert.Equal("Closed", refill.Mode);
        Assert.Equal(.5f, refill.MoneyDialog.color.a);
        Tap(refill.MoneyOkay);
        Assert.Equal(0, refill.MoneyDialog.color.a);
        Tap(600, 60);
        Tap(refill.Cancel);
        Assert.Equal("Closed", refill.Mode);
        // Cancel closes the dialog and hides it.
        Assert.Equal(0, refill.guiTexture.color.a);
    }

    [Fact]
    public void ThePauseMenuStopsTimeDimsTheMusicAndTurnsItsPages()
    {
        Start("Quest0", "Comp");
        var menu = Find<Menu>("Menu");
        var music = Find<MusicMan>("Music");
        Tap(menu.Pause);
        // The menu opens 0.6 seconds after the tap, stopping time and hiding the minimap.
        Seconds(0.6f);
        Assert.Equal("Open", menu.MenuMode);
        Assert.Equal("FadeIn", menu.animation.played);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Find<MiniMap>("Map").enabled);
        // Frames still run with timeScale at 0, and in 20 of them the music dims to 0.2 or lower.
        Frames(20);
        Assert.True(music.Background.volume <= 0.2f);
        // A second tap on Pause closes the menu and restores time, the minimap and full volume.
        Tap(menu.Pause);
        Assert.Equal("Closed", menu.MenuMode);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Find<MiniMap>("Map").enabled);
        Frames(20);
        Assert.Equal(1, music.Background.volume);
        Tap(menu.Pause);
        Seconds(0.6f);
        Tap(menu.Resume);
        Assert.Equal("Closed", menu.MenuMode);
        Tap(menu.Pause);
        Seconds(0.6f);
        // New1 shows the new-game page and Back returns to the menu texture.
        Tap(menu.New1);
        Assert.Equal("New", menu.MenuMode);
        Assert.Same(menu.NewgameTex, menu.guiTexture.texture);
        Tap(menu.Back);
        Tap(menu.Credits);
        Assert.Equal("Credits", menu.MenuMode);
        Tap(menu.Back);
        Assert.Equal("Open", menu.MenuMode);
        Assert.Same(menu.MenuTex, menu.guiTexture.texture);
        Tap(menu.Resume);
        // A second tap on Pause while the menu opens starts nothing that outlives its closing.
        Tap(menu.Pause);
        Tap(menu.Pause);
        Seconds(0.6f);
        Tap(menu.Pause);
        Seconds(1);
        Assert.Equal("Closed", menu.MenuMode);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Find<MiniMap>("Map").enabled);
        Tap(menu.Pause);
        Seconds(0.6f);
        Tap(menu.Exit);
        // Exit sets the engine's quit flag.
        Assert.True(Engine.quit);
    }

    [Fact]
    public void NewGameResetAndDeleteSaveWipeTheSaveAndStartAFreshGame()
    {
        Start("Quest0", "Comp", "Location", 3);
        var menu = Find<Menu>("Menu");
        Tap(menu.Pause);
        Seconds(0.6f);
        Tap(menu.New1);
        // Confirming a new game restores time and clears the saved location. The tutorial quest
        // spawns again with the ship back at the origin.
        Tap(menu.New2);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("Location"));
        Assert.NotNull(GameObject.Find("Quest0(Clone)"));
        Assert.Equal(Vector3.zero, Player.transform.position);

        // Each wipe script is put on a fresh button, and a tap destroys the button and clears the
        // saved Quest0, so the tutorial spawns again.
        foreach (var wipe in new[] { typeof(resetbutton), typeof(DeleteSave) })
        {
            PlayerPrefs.SetString("Quest0", "Comp");
            var button = Level.Tex("Wipe", .5f, .5f);
            button.gameObject.AddComponent(wipe);
            Tap(button);
            Assert.False(button);
            Assert.Equal("", PlayerPrefs.GetString("Quest0"));
            Assert.NotNull(GameObject.Find("Quest0(Clone)"));
        }
        // After both wipes the current quest is saved as Quest3.
        Assert.Equal("Quest3", PlayerPrefs.GetString("CurrentQuest"));
    }

    [Fact]
    public void TheHudFollowsHealthAmmoAndCoins()
    {
        Start("Quest0", "Comp");
        var bar = Find<HealthBar2>("HealthBar");
        var ammo = Find<AmmoCount2>("AmmoCount");
        var coins = Find<CoinCount>("CoinCount");
        var ticker = Find<Ticker>("Ticker");
        // The older HUD scripts are built beside the current ones so both are checked from the
        // same values.
        var oldBar = Level.Tex("OldBar", .5f, .5f).gameObject.AddComponent<HealthBar>();
        var oldAmmo = new GameObject("OldAmmo").AddComponent<AmmoCount>();
        oldAmmo.gameObject.AddComponent<GUIText>();
        Seconds(1.1f);
        Assert.Equal("50/50", bar.Count.text);
        Player.Health = 40;
        Player.Cannons.Ammo = 5;
        Store.Coins = 100;
        Frames(1);
        // The smoothed health moves one point per frame, so it is 49 a frame after the drop from
        // 50.
        Assert.Equal(49, bar.SmoothHealth);
        // Widths are health times the bar's length times 960: 40 × 0.0023 × 960 = 88.32 and 49 ×
        // 0.0023 × 960 = 108.19, with the trailing bar red.
        Assert.Equal(40 * 0.0023f * 960, bar.Bar1.pixelInset.width, 2);
        Assert.Equal(49 * 0.0023f * 960, bar.Bar2.pixelInset.width, 2);
        Assert.Equal(Color.red.r, bar.Bar2.color.r);
        Assert.Equal("5/20", ammo.guiText.text);
        // The circle image index is twice the ammo: 5 picks image 10, and 15 picks 30 below.
        Assert.Same(ammo.Images[10], ammo.Circle.texture);
        // Rising coins are tinted PosColor until the count settles at 100g.
        Assert.Equal(coins.PosColor.g, coins.guiText.material.color.g);
        // The older bar uses 0.003: 40 × 0.003 × 960 = 115.2. The older ammo shows only the
        // number.
        Assert.Equal(40 * 0.003f * 960, oldBar.guiTexture.pixelInset.width, 2);
        Assert.Equal("5", oldAmmo.guiText.text);
        Frames(10);
        Assert.Equal("100g", coins.guiText.text);
        Assert.Equal(coins.NormColor.b, coins.guiText.material.color.b);
        Assert.Equal("40/50", bar.Count.text);
        Player.Health = 39;
        Frames(1);
        Assert.Equal(39 * 0.0023f * 960, bar.Bar1.pixelInset.width, 2);
        // Falling coins are tinted NegColor.
        Store.Coins = 50;
        Frames(1);
        Assert.Equal(coins.NegColor.g, coins.guiText.material.color.g);
        // A total off the increment's steps is still reached.
        Store.Coins = 55;
        Frames(5);
        Assert.Equal("55g", coins.guiText.text);
        Assert.Equal(coins.NormColor.b, coins.guiText.material.color.b);
        Player.Health = 50;
        Frames(1);
        // At full health the trailing bar turns green.
        Assert.Equal(Color.green.g, bar.Bar2.color.g);

        ticker.StartCoroutine(ticker.Message("Ahoy", Color.red));
        Frames(10);
        Assert.Equal("Ahoy", ticker.guiText.text);
        // After 10 frames the message is at 0.55 alpha above 0.8 of the screen, and it has faded
        // out by two seconds.
        Assert.Equal(0.55f, ticker.guiText.material.color.a, 2);
        Assert.True(ticker.transform.position.y > 0.8f);
        Seconds(2);
        Assert.True(ticker.guiText.material.color.a <= 0);

        var reload = Find<ReloadAnim>("FireLeft");
        // A tap on a fire button starts its reload at image 0; half a second in it is at image 5
        // to 8, and it ends on image 15.
        Tap(reload.guiTexture);
        Assert.True(reload.Reloading);
        Assert.Same(reload.Images[0], reload.guiTexture.texture);
        Seconds(0.5f);
        Assert.InRange(Array.IndexOf(reload.Images, reload.guiTexture.texture), 5, 8);
        Until(() => !reload.Reloading, 1);
        Assert.Same(reload.Images[15], reload.guiTexture.texture);
    }

    [Fact]
    public void HealthBar2LaysOutSegmentsForEachMaximumAndAmmoCount2PicksItsImage()
    {
        Start("Quest0", "Comp");
        var bar = Find<HealthBar2>("HealthBar");
        var ammo = Find<AmmoCount2>("AmmoCount");
        var lengths = new[] { 0.0023f, 0.002f, 0.00185f, 0.0018f, 0.00177f };
        for (int i = 0; i < 5; i++)
        {
            // Maximum health steps from 50 to 250, and each step shortens the per-point length and
            // enables one more segment.
            Player.MaxHealth = 50 * (i + 1);
            Frames(1);
            Assert.Equal(lengths[i], bar.MaxLength);
            var segments = new[] { bar.Seg2, bar.Seg3, bar.Seg4, bar.Seg5, bar.Seg6 };
            Assert.Equal(i + 1, segments.Count(s => s.enabled));
            // The last enabled segment shows the end piece; the ones before it show the plain
            // segment.
            Assert.Same(bar.End, segments[i].texture);
            Assert.All(segments.Take(i), s => Assert.Same(bar.Seg, s.texture));
        }
        // 120 gives the same length as 250.
        Player.MaxHealth = 120;
        Frames(1);
        Assert.Equal(0.00177f, bar.MaxLength);
        Player.Cannons.Ammo = 15;
        Frames(1);
        Assert.Same(ammo.Images[30], ammo.Circle.texture);
    }

    [Fact]
    public void TheMapsFollowThePivotMarkTargetsAndTheMapModeToggles()
    {
        Start("Quest0", "Comp");
        var map = Find<MiniMap>("Map");
        var pivot = GameObject.Find("CameraPivot").transform;
        var world = Find<WorldMap>("WorldMap");
        map.Objective = pivot.position + new Vector3(10, 11, 0);
        map.Challenge = pivot.position + new Vector3(0, 11, 100);
        Frames(1);
        // The minimap camera sits 100 units above the pivot.
        Assert.Equal(new Vector3(pivot.position.x, 100, pivot.position.z), map.MapCam.position);
        Assert.Equal(map.Objective, map.Marker.transform.position);
        Assert.Same(map.MarkerTex, map.Marker.renderer.sharedMaterial.mainTexture);
        // The challenge, 100 units out, is drawn on a 40-unit ring around the map centre at height
        // 11, and it stays hidden until ChallengeActive is set.
        Assert.Equal(40, Vector3.Distance(map.ChallengeMarker.transform.position, new Vector3(map.MapCam.position.x, 11, map.MapCam.position.z)), 3);
        Assert.False(map.ChallengeMarker.renderer.enabled);
        Assert.False(Find<GUITexture>("ChallengeIcon").enabled);
        map.ChallengeActive = true;
        Frames(1);
        Assert.True(map.ChallengeMarker.renderer.enabled && Find<GUITexture>("ChallengeIcon").enabled);

        var screen = Camera.main.WorldToScreenPoint(GameObject.Find("SanPedro").transform.position);
        // The island icon's x is the island's screen x as a fraction of the screen width.
        Assert.Equal(screen.x / Screen.width, GameObject.Find("SanPedroIcon").transform.position.x, 3);
        var bubble = Level.Tex("Bubble", 0, 0).gameObject.AddComponent<SpeechBubble>();
        bubble.Target = GameObject.Find("SanPedro").transform;
        Frames(60);
        screen = Camera.main.WorldToScreenPoint(bubble.Target.position);
        // After 60 frames the bubble sits 0.25 of the screen above its target.
        Assert.Equal(screen.y / Screen.height + 0.25f, bubble.transform.position.y, 2);

        // Map mode moves the camera to its map target, draws mask 2 and fades the GUI out.
        Tap(world.MapButton.guiTexture);
        Assert.True(world.MapMode);
        Assert.Same(world.CamTarget, world.Cam.target);
        Assert.Equal(2, Camera.main.cullingMask);
        Assert.Equal("GuiFadeOut", world.Gui.played);
        Seconds(3);
        Assert.InRange(GameObject.Find("SanPedroIcon").transform.position.y, 0, 1);
        var mapCam = GameObject.Find("MapCam").transform;
        float x = mapCam.position.x;
        Touch(700, 300, TouchPhase.Began);
        Touch(710, 300, TouchPhase.Moved, 10, 0);
        // A drag of 10 pixels to the right moves the map camera 20 units to the left.
        Assert.Equal(x - 20, mapCam.position.x, 3);
        Touch(700, 300, TouchPhase.Moved, -1000, 0);
        // A long drag is clamped at x = 400.
        Assert.Equal(400, mapCam.position.x);
        Tap(world.MapButton.guiTexture);
        Assert.False(world.MapMode);
        Assert.Same(Player.transform, world.Cam.target);
        Assert.Equal("GuiFadeIn", world.Gui.played);
        // Leaving map mode returns the camera to the player, and the mask returns to 1 only a
        // second later.
        Assert.Equal(2, Camera.main.cullingMask);
        Seconds(1);
        Assert.Equal(1, Camera.main.cullingMask);
    }

    [Fact]
    public void EachTrackFadesTheCurrentOneOutAndStartsItself()
    {
        Start("Quest0", "Comp");
        var music = Find<MusicMan>("Music");
        Assert.Equal("Background", music.CurrentMusic);
        // The helper starts a track's coroutine and checks after 25 frames that the previous track
        // is silent and the new one plays.
        Func<System.Collections.IEnumerator, AudioSource, AudioSource, string, int> play = (routine, from, to, name) =>
        {
            music.StartCoroutine(routine);
            Frames(25);
            Assert.Equal(0, from.volume);
            Assert.True(to.isPlaying);
            Assert.Equal(name, music.CurrentMusic);
            return 0;
        };
        play(music.PlayIntro(), music.Background, music.Intro, "Intro");
        play(music.PlayEncounter(), music.Intro, music.Encounter, "Encounter");
        play(music.PlayBattle(), music.Encounter, music.Battle, "Battle");
        // The battle track plays at half volume.
        Assert.Equal(0.5f, music.Battle.volume);
        play(music.PlayBackground(), music.Battle, music.Background, "Background");
        music.StartCoroutine(music.Dim());
        Frames(25);
        // Dim lowers the volume to between 0.1 and 0.2; UnDim brings it back to 1.
        Assert.True(music.Background.volume <= 0.2f && music.Background.volume > 0.1f);
        music.StartCoroutine(music.UnDim());
        Frames(25);
        Assert.Equal(1, music.Background.volume);
        music.StartCoroutine(music.Silence());
        Frames(25);
        Assert.Equal(0, music.Background.volume);
        // Silence mutes the track without changing CurrentMusic.
        Assert.Equal("Background", music.CurrentMusic);
        music.QuestComplete();
        // QuestComplete is a plain call, and it plays the drums at once.
        Assert.True(music.Drums.isPlaying);
    }

    [Fact]
    public void TheSpaceKeySwingsTheGatesOpenAndShut()
    {
        Start("Quest0", "Comp");
        var gate = Find<Gate>("SanPedroGate");
        Input.keyDown = "space";
        Frames(1);
        Input.keyDown = null;
        // One frame of the space key moves each gate 3 degrees, from near 270 and 90.
        Assert.Equal(267, gate.Gate1.localEulerAngles.y, 2);
        Assert.Equal(93, gate.Gate2.localEulerAngles.y, 2);
        Frames(40);
        Assert.True(gate.Opened);
        // After 40 frames the gate is open, with Gate1 near 157 to 160 degrees.
        Assert.InRange(gate.Gate1.localEulerAngles.y, 157, 160);
        Input.keyDown = "space";
        Frames(1);
        Input.keyDown = null;
        Frames(40);
        Assert.False(gate.Opened);
        // A second press swings both gates back near 270 and 90.
        Assert.InRange(gate.Gate1.localEulerAngles.y, 269.9f, 273);
        Assert.InRange(gate.Gate2.localEulerAngles.y, 87, 90.1f);
    }

    /// <summary>An older player ship: rigid body, guns, a hull that reports hits and a Sinker prefab.</summary>
    static MonoBehaviour OldShip(Type type)
    {
        var g = new GameObject(type.Name);
        g.transform.position = new Vector3(-60, 0, -20);
        // The rigid body with drag 1 and the box collider give the controller a body to steer and
        // a hull size.
        g.AddComponent<Rigidbody>().drag = 1;
        g.AddComponent<BoxCollider>().size = new Vector3(2.4f, 2, 4.4f);
        g.AddComponent<AudioSource>();
        var ship = (MonoBehaviour)g.AddComponent(type);
        Action<string, object> set = (f, v) => type.GetField(f).SetValue(ship, v);
        set("CannonBall", Player.Cannons.CannonBall);
        // Guns 1 to 3 face -90 at x = -1.3 and guns 4 to 6 face 90 at x = 1.3, with z = i % 3 - 1;
        // guns 7 and 8 face forward at z = 2.4.
        for (int i = 1; i <= 8; i++)
        {
            var gun = new GameObject("Gun").transform;
            gun.parent = g.transform;
            gun.localPosition = i > 6 ? new Vector3(i == 7 ? -.5f : .5f, 1, 2.4f) : new Vector3(i > 3 ? 1.3f : -1.3f, 1, i % 3 - 1);
            gun.localRotation = Quaternion.Euler(0, i > 6 ? 0 : i > 3 ? 90 : -90, 0);
            set(i > 6 ? (i == 7 ? "ForwardCannonA" : "ForwardCannonB") : "SideCannon" + i, gun);
        }
        // The hull is a trigger child, and the sinker is made a prefab whose Sinking moves its own
        // object.
        var hull = Level.Trig<HullCollision>("Hull", g.transform, Vector3.zero, 1);
        var sinker = new GameObject("Sinker");
        var sinking = sinker.AddComponent<Sinking>();
        sinking.Ship = sinker;
        sinking.Watersplash = sinker.AddComponent<ParticleEmitter>();
        set("HullCollision", hull);
        set("Sinker", Engine.Prefab(sinker));
        set("Health", 3);
        // Fields are set by name, so each controller type must declare all of them.
        return ship;
    }

    [Fact]
    public void OlderShipControllersSteerFireTakeHitsAndPickupsAndSink()
    {
        Start("Quest0", "Comp");
        foreach (var type in new[] { typeof(ShipControlOld), typeof(PlayerFrigate), typeof(PlayerCruiser), typeof(PlayerDestroyer), typeof(PlayerManOfWar) })
        {
            // The current controllers are disabled so the touches steer only the old ship.
            foreach (var g in Engine.Objects.Where(g => g.tag == "Player")) g.GetComponent<ShipControl>().enabled = false;
            var ship = OldShip(type);
            Func<string, int> get = f => (int)type.GetField(f).GetValue(ship);
            Action<string, int> set = (f, v) => type.GetField(f).SetValue(ship, v);
            // A drag of 80 pixels on each axis moves the ship.
            Touch(200, 200, TouchPhase.Began);
            for (int i = 0; i < 20; i++) Touch(280, 280, i == 0 ? TouchPhase.Moved : TouchPhase.Stationary);
            Assert.True(ship.rigidbody.velocity.magnitude > 0);
            Frames(1);
            ship.rigidbody.velocity = Vector3.zero;

            set("Ammo", 5);
            // A forward volley is two balls, and the side tapped at once after it fires nothing: 5
            // to 3.
            Assert.Equal(2, Tapped("FireForward"));
            Assert.Equal(0, Tapped("FireLeft"));
            Assert.Equal(3, get("Ammo"));
            Seconds(1);
            set("Ammo", 6);
            // A side volley is three balls.
            Assert.Equal(3, Tapped("FireRight"));
            Assert.Equal(3, get("Ammo"));

            foreach (var pickup in new[] { "Health(Clone)", "Ammo(Clone)", "Coins(Clone)", "Chest(Clone)", "Health" })
            {
                // Each pickup name is placed on the ship for one frame and then removed.
                var item = Level.Trig<Transform>(pickup, null, ship.transform.position, 1);
                Frames(1);
                UnityEngine.Object.Destroy(item.gameObject);
                Frames(1);
            }
            // Together they bring health from 3 to 8, ammo from 3 to 13 and coins to 110.
            Assert.Equal(8, get("Health"));
            Assert.Equal(13, get("Ammo"));
            Assert.Equal(110, get("Coins"));

            // This older hull takes one point from a CannonBall4: 8 to 7.
            Shoot("CannonBall4(Clone)", ((Component)type.GetField("HullCollision").GetValue(ship)));
            Frames(2);
            Assert.Equal(7, get("Health"));

            set("Health", 0);
            int ships = Engine.Objects.Count(g => g.tag == "Player");
            // A slow frame of two physics steps sinks it once.
            Engine.Frame(2);
            Assert.False(ship);
            // Sinking adds one Player-tagged object.
            Assert.Equal(ships + 1, Engine.Objects.Count(g => g.tag == "Player"));
            var sinker = GameObject.Find("Sinker(Clone)");
            Seconds(1);
            // The sinker goes below -0.9 within a second and is gone by 5.1 seconds.
            Assert.True(sinker.transform.position.y < -0.9f);
            Seconds(4.1f);
            Assert.False(sinker);
        }
    }

    /// <summary>Taps a fire button and counts the balls that it puts out.</summary>
    static int Tapped(string button)
    {
        // Balls already in flight are left out by comparing references.
        var before = Objects("CannonBall1(Clone)");
        Tap(Find<GUITexture>(button));
        Frames(3);
        return Objects("CannonBall1(Clone)").Count(b => !before.Contains(b));
    }

    [Fact]
    public void TheOldTutorialFadesInSailsAndWalksThroughItsMessages()
    {
        Start("Quest0", "Comp");
        // The older tutorial's fields are filled in by hand, and its Okay buttons start disabled.
        var q = new GameObject("Quest0old");
        q.AddComponent<Animation>().AddClip("Intro", 1);
        var tutorial = q.AddComponent<Quest0old>();
        Func<string, float, GUITexture> tex = (name, y) => Level.Tex(name, .5f, y, .1f, .1f, 0);
        tutorial.Fade = tex("Fade", .5f);
        tutorial.Text = q.AddComponent<MeshRenderer>();
        tutorial.Text.material.color = new Color(1, 1, 1, 0);
        tutorial.Okay = tex("IntroOkay", .2f);
        tutorial.OkayButton = tutorial.Okay.gameObject.AddComponent<Button>();
        tutorial.OkayButton.enabled = false;
        tutorial.OceanSound = q.AddComponent<AudioSource>();
        tutorial.IntroMusic = new GameObject("IntroMusic").AddComponent<AudioSource>();
        tutorial.Player = Player.gameObject;
        tutorial.Control = Player;
        tutorial.FollowCam = Find<ShipCamera>("CameraPivot");
        tutorial.GuiFadeIn = Find<Animation>("GUI");
        tutorial.Welcome = tex("Welcome", .6f).gameObject;
        tutorial.NavTut = tex("NavTut", .6f).gameObject;
        tutorial.MapTut = tex("MapTut", .6f).gameObject;
        tutorial.MessageOkay = tex("MessageOkay", .9f);
        tutorial.MessageOkayButton = tutorial.MessageOkay.gameObject.AddComponent<Button>();
        tutorial.MessageOkayButton.enabled = false;
        foreach (var name in new[] { "SaveTut", "SanPedro" })
        {
            var message = tex(name + "Okay", .4f).gameObject.AddComponent<Message>();
            message.Button = message.guiTexture;
            message.gameObject.AddComponent<Animation>().AddClip("MessageOpen", 1);
            typeof(Quest0old).GetField(name).SetValue(tutorial, message);
        }
        // The player starts 21 units north of the navigation area at (40, 0, -291).
        tutorial.NavArea = Level.Trig<AreaTrigger>("NavArea", null, new Vector3(40, 0, -291), 6);
        tutorial.lighthouse0 = Find<Checkpoint>("SavePoint2");
        tutorial.Joystick = Find<FloatingJoystick>("Joystick");
        // The follow camera is later pointed at this object.
        new GameObject("Startpoint");
        Player.transform.position = new Vector3(40, 0, -270);

        // Okay is enabled once the fade is done and the button is at least half visible.
        Until(() => tutorial.OkayButton.enabled);
        Assert.False(tutorial.Fade.enabled);
        Assert.True(tutorial.Okay.color.a >= 0.5f);
        Tap(tutorial.Okay);
        Assert.True(tutorial.IntroMusic.isPlaying);
        Until(() => tutorial.Welcome.guiTexture.color.a >= 0.5f && tutorial.MessageOkayButton.enabled, 40);
        // The welcome message waits until the ship is within 5 units of the area.
        Assert.True(Vector3.Distance(Player.transform.position, new Vector3(40, 2.1f, -291)) < 5);
        Tap(tutorial.MessageOkay);
        Until(() => tutorial.MinimapTutStart);
        // Sailing to the terrain opens the map message.
        Sail(GameObject.Find("Terrain").transform);
        Until(() => tutorial.MessageOkay.color.a >= .5f && tutorial.MapTut.guiTexture.color.a >= .5f);
        Frames(1);
        Tap(tutorial.MessageOkay);
        Until(() => !tutorial.MapTut.guiTexture.enabled);
        // At the lighthouse the camera turns to Startpoint and the save message opens, and the San
        // Pedro message follows after two seconds.
        Sail(tutorial.lighthouse0);
        Assert.Equal("Startpoint", tutorial.FollowCam.target.name);
        Assert.Equal("MessageOpen", tutorial.SaveTut.animation.played);
        Tap(tutorial.SaveTut.Button);
        Seconds(2.1f);
        Assert.Equal("MessageOpen", tutorial.SanPedro.animation.played);
        Tap(tutorial.SanPedro.Button);
        Assert.True(tutorial.Joystick.enabled);
        // Closing the last message returns the joystick and saves location 2.
        Assert.Equal(2, PlayerPrefs.GetInt("Location"));
    }

    [Fact]
    public void ALoadTriggerLoadsTheNamedLevelOnceAndLeavingTheRemoveTriggerDropsIt()
    {
        Start("Quest0", "Comp");
        var streamer = new GameObject("Streamer").AddComponent<LoadObjects>();
        streamer.Level = "Island";
        // The load trigger, radius 3, sits inside the remove trigger, radius 20, at the same
        // centre.
        streamer.Load = Level.Trig<AreaTrigger>("Load", null, new Vector3(100, 0, 100), 3);
        streamer.Remove = Level.Trig<AreaTrigger>("Remove", null, new Vector3(100, 0, 100), 20);
        Sail(streamer.Load);
        Assert.True(streamer.Loaded);
        // 10 units away is still inside the remove trigger, so entering the load trigger again
        // keeps one Island.
        Player.transform.position = new Vector3(100, 0, 110);
        Frames(2);
        Sail(streamer.Load);
        Assert.Equal(1, Count("Island"));
        // 100 units away is outside it, so the level is removed.
        Player.transform.position = new Vector3(100, 0, 200);
        Frames(2);
        Assert.False(streamer.Loaded);
        Assert.Equal(0, Count("Island"));
    }

    [Fact]
    public void RenderQueuesMirrorsAndTheOldBubbleFacingTheCamera()
    {
        Empty();
        var own = new GameObject("Own").AddComponent<MeshRenderer>().gameObject.AddComponent<RenderQueue>();
        own.queue = 3100;
        var parent = new GameObject("Parent");
        for (int i = 0; i < 2; i++) new GameObject("Child").AddComponent<MeshRenderer>().transform.parent = parent.transform;
        // No queue is set here, so the children get 3000.
        var all = parent.AddComponent<RenderQueue>();
        all.applyToChildren = true;
        var water = new GameObject("Water").AddComponent<MeshRenderer>().gameObject.AddComponent<WaterRenderQueue>();
        water.queue = 2900;
        var waterParent = new GameObject("WaterParent");
        new GameObject("Child").AddComponent<MeshRenderer>().transform.parent = waterParent.transform;
        var waterAll = waterParent.AddComponent<WaterRenderQueue>();
        waterAll.applyToChildren = true;
        var cam = new GameObject("Cam").transform;
        cam.position = new Vector3(10, 5, 0);
        // The bubble at the origin must face the camera at (10, 5, 0), so its forward equals the
        // camera's normalized position.
        var bubble = new GameObject("Bubble").AddComponent<SpeechBubbleOld>();
        bubble.Cam = cam;
        // The mirror copies the saved coins and Quest3 into its own fields.
        var mirror = new GameObject("Prefs").AddComponent<Playerprefs>();
        PlayerPrefs.SetInt("Coins", 40);
        PlayerPrefs.SetString("Quest3", "Comp2");
        Frames(1);
        Assert.Equal(3100, own.renderer.material.renderQueue);
        Assert.All(parent.transform.Cast<Transform>(), c => Assert.Equal(3000, c.renderer.material.renderQueue));
        Assert.Equal(2900, water.renderer.material.renderQueue);
        Assert.Equal(3000, waterParent.transform.Cast<Transform>().First().renderer.material.renderQueue);
        Assert.Equal(1, Vector3.Dot(bubble.transform.forward, cam.position.normalized), 3);
        Assert.Equal(40, mirror.coins);
        Assert.Equal("Comp2", mirror.Quest3);
        Assert.Empty(Engine.errors);
    }
}
