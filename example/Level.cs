// Builds level 0 as the game's scene would hold it, in code, with blank placeholders for art: the
// objects the scripts find by name, the HUD, menu and maps, the player's ships, the quest chain as
// prefabs, and a few enemy ships, a fort and pickups about the sea.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Static builder for level 0. Build creates the scene object by object. The helpers below it make
/// the objects, components and clips that the larger factories (Quest, Enemy, Fort, Kraken,
/// PlayerShip) put together.
/// </summary>
public static class Level
{
    /// <summary>Screen fractions of every message's okay button (and of the tutorial's Start).</summary>
    public const float OkayX = 0.75f, OkayY = 0.3f;

    /// <summary>
    /// Build sets these four first, and the helpers read them afterwards. Ball copies splash and
    /// explosion into each CannonBall. Quest, Enemy and Fort hand out ball1's rigidbody, and Enemy
    /// gives ammoDrop to every ship as its Drop.
    /// </summary>
    static GameObject ball1, splash, explosion, ammoDrop;

    /// <summary>
    /// Maps each enemy script type to the hull component that Enemy attaches. Enemy indexes it with
    /// Hulls[type], so an enemy type without an entry throws KeyNotFoundException. Quest uses the
    /// keys to tell which of its fields hold enemy ships.
    /// </summary>
    static readonly Dictionary<Type, Type> Hulls = new Dictionary<Type, Type> {
        { typeof(EnemyShipScout), typeof(ScoutHull) }, { typeof(EnemyShipFrigate), typeof(FrigateHull) },
        { typeof(EnemyShipDestroyer), typeof(DestroyerHull) }, { typeof(EnemyShipCruiser), typeof(CruiserHull) },
        { typeof(EnemyShipManOfWar), typeof(ManofWarHull) }, { typeof(AztecScout), typeof(AztecScoutHull) },
        { typeof(AztecFrigate), typeof(AztecFrigateHull) }, { typeof(RamirezDestroyer), typeof(RamirezHull) },
        { typeof(RamirezFrigate), typeof(RamirezFrigateHull) }, { typeof(VayneManOfWar), typeof(VayneManofWarHull) } };

    // Objects a quest looks up by itself in Start, so the prefab leaves them empty.
    static readonly Type[] Found = { typeof(FloatingJoystick), typeof(ShipCamera), typeof(MiniMap), typeof(MusicMan), typeof(Shop),
        typeof(QuestIcon), typeof(TreasureSpawner), typeof(Gate), typeof(SphereCollider), typeof(ShopTrigger), typeof(ShopIconDisable),
        typeof(Gui), typeof(MeshRenderer), typeof(ShipControl) };

    /// <summary>
    /// The order of the steps matters. The effects and the first ball come before anything that
    /// fires. The map, world map and shop come before the objects that point at them. The quests
    /// are made from the last back to the first, because each one takes the prefab of the next.
    /// </summary>
    public static void Build()
    {
        // Splash and explosion must exist before Ball runs, because Ball copies both references
        // into the CannonBall it builds.
        splash = Effect<Splash>("Splash", "fountain", "splash");
        explosion = Effect<Explosion>("Explosion", "Particles");
        ball1 = Ball("CannonBall1");
        // The ammo pickup is built at the origin and turned into a prefab. Enemy later stores it
        // as every ship's Drop.
        ammoDrop = Engine.Prefab(Pickup("Ammo", 0, 0));

        var pivot = Add<ShipCamera>("CameraPivot");
        // The camera is a child of the pivot, 12 up and 18 behind it. The 30 degree tilt points it
        // down toward the pivot, so moving the pivot moves the view.
        var camera = Go("Camera", pivot.transform, 0, 12, -18);
        camera.tag = "MainCamera";
        camera.transform.localRotation = Quaternion.Euler(30, 0, 0);
        Add<Camera>(camera);
        Clips(camera, "CameraShake");
        pivot.Cam = camera.transform;
        // The listener object follows the camera pivot and faces the same way.
        var listener = Add<FollowTransform>("Listener");
        listener.targetTransform = pivot.transform;
        listener.faceForward = true;

        var joystick = Add<FloatingJoystick>("Joystick");
        // Wheel and Joy get a zero scale from Tex, so only their pixel insets give them size: a
        // 222-pixel square and a 64-pixel square.
        joystick.Wheel = Tex("Wheel", 0, 0, 0, 0, .5f, joystick.transform);
        joystick.Wheel.pixelInset = new Rect(0, 0, 222, 222);
        joystick.Joy = Tex("Joy", 0, 0, 0, 0, .5f, joystick.transform);
        joystick.Joy.pixelInset = new Rect(0, 0, 64, 64);
        // Three fire buttons sit along the bottom at x .7, .8 and .9. Each gets a ReloadAnim that
        // drives its own button, with a reload time of 1 and 16 frames.
        foreach (var fire in new[] { Btn("FireLeft", .7f, .1f), Btn("FireForward", .8f, .1f), Btn("FireRight", .9f, .1f) })
        {
            var reload = Add<ReloadAnim>(fire.gameObject);
            reload.Button = fire;
            reload.ReloadTime = 1;
            reload.Images = Textures(16);
        }

        var gui = Add<Gui>("GUI");
        Clips(gui.gameObject, "GuiFadeIn GuiFadeOut GuiDisable GuiEnable");
        var music = Add<MusicMan>("Music");
        music.FadeSpeed = 0.05f;
        // Set assigns by field name, so each track's AudioSource lands in the MusicMan field named
        // after the track. A track with no matching field is skipped without error.
        foreach (var track in new[] { "Intro", "Background", "Encounter", "Battle", "Drums" })
            Set(music, track, Add<AudioSource>(track, music.transform));
        // The ticker text sits at (.5, .8). Every checkpoint gets it as MsgTicker, and Program's
        // Status reads its text by the name "Ticker".
        var ticker = Add<Ticker>(Add<GUIText>("Ticker", null, .5f, .8f).gameObject);
        // One empty object is shared as Fire by all ten checkpoints.
        var fireMarker = Go("Fire");

        var map = Add<MiniMap>("Map");
        map.CamPivot = pivot.transform;
        map.MapCam = Go("MiniMapCam").transform;
        map.Tex = new Texture();
        map.Mat = new Material();
        map.transparency = .8f;
        map.Size = .3f;
        // The minimap takes .3 of the screen, with its corner .02 in from both edges.
        map.PosX = map.PosY = .02f;
        map.Marker = Go("ObjectiveMarker");
        Add<MeshRenderer>(map.Marker);
        map.ChallengeMarker = Go("ChallengeMarker");
        Add<MeshRenderer>(map.ChallengeMarker);
        map.MarkerTex = new Texture();
        map.ArrowTex = new Texture();
        map.MapRadius = 40;

        var world = Add<WorldMap>("WorldMap");
        // These layer numbers (world 1, map 2) are the same values the shop is given below.
        world.WorldLayers = 1;
        world.MapLayers = 2;
        world.Cam = pivot;
        world.MapButton = Btn("MapButton", .85f, .92f);
        world.Gui = gui.animation;
        var mapCam = Add<MapCam>("MapCam");
        mapCam.World = world;
        world.CamTarget = mapCam.transform;

        // The menu backdrop covers 60% by 80% of the screen at alpha 0. Its buttons share x .5 and
        // step down the screen. New1 and New2 occupy the same spot.
        var menu = Add<Menu>(Tex("Menu", .5f, .5f, .6f, .8f, 0).gameObject);
        Clips(menu.gameObject, "FadeIn FadeOut");
        menu.Pause = Tex("Pause", .95f, .92f);
        menu.Resume = Tex("Resume", .5f, .65f, .2f, .08f);
        menu.New1 = Tex("New1", .5f, .55f, .2f, .08f);
        menu.New2 = Tex("New2", .5f, .55f, .2f, .08f);
        menu.Credits = Tex("Credits", .5f, .45f, .2f, .08f);
        menu.Exit = Tex("Exit", .5f, .35f, .2f, .08f);
        menu.Back = Tex("Back", .5f, .2f, .2f, .08f);
        menu.Music = music;
        menu.Map = map;
        menu.MenuTex = new Texture();
        menu.CreditsTex = new Texture();
        menu.NewgameTex = new Texture();

        var store = Add<Shop>("Shop");
        // The shop's ship entries are children of this object, placed at x .5.
        store.Ships = Go("Ships", null, .5f).transform;
        store.ShopButton = Btn("ShopButton", .08f, .9f);
        store.Fader = Tex("Fader", .5f, .5f, 1, 1, 0);
        store.Gui = gui;
        store.ShopLayers = 4;
        store.WorldLayers = 1;
        store.MapLayers = 2;
        // The refill dialog starts at alpha 0 and links back to the shop, which gets it as Refill
        // once it is complete.
        var refill = Add<HealthDialog>(Tex("Refill", .5f, .5f, .5f, .5f, 0).gameObject);
        refill.HealthText = Add<GUIText>("RefillHealth");
        refill.AmmoText = Add<GUIText>("RefillAmmo");
        refill.Shop = store;
        refill.Okay = Tex("RefillOkay", .35f, .45f, .1f, .1f, 0);
        refill.Cancel = Tex("RefillCancel", .65f, .45f, .1f, .1f, 0);
        refill.MoneyDialog = Tex("RefillMoney", .5f, .6f, .4f, .2f, 0);
        refill.MoneyOkay = Tex("RefillMoneyOkay", .5f, .7f, .1f, .1f, 0);
        store.Refill = refill;

        // Index 0 of ships and of every table is padding, so the tables can be read by ship number
        // 1 to 4. For example, ship 3 costs 500, has 100 health, 30 ammo and a vv of 9. Ship 1
        // costs nothing.
        var ships = new GameObject[5];
        int[] price = { 0, 0, 500, 1000, 2000 }, health = { 0, 50, 100, 150, 200 }, ammo = { 0, 20, 30, 40, 50 }, vv = { 0, 0, 9, 11, 13 };
        // One buy dialog, one okay and cancel pair, and one money dialog are shared by all four
        // shop entries.
        GUITexture dialog = Tex("BuyDialog", .5f, .6f, .4f, .3f, 0), okay = Tex("BuyOkay", .4f, .55f, .1f, .1f, 0), cancel = Tex("BuyCancel", .6f, .55f, .1f, .1f, 0);
        GUITexture money = Tex("MoneyDialog", .5f, .6f, .4f, .2f, 0), moneyOkay = Tex("MoneyOkay", .5f, .7f, .1f, .1f, 0);
        for (int n = 1; n <= 4; n++)
        {
            // Each player ship prefab serves as both the entry's Spawn and SaveLoad's Ship n. Its
            // health and ammo are also written into the entry.
            ships[n] = PlayerShip(n, health[n], ammo[n], vv[n]);
            // The entry of ship n stands in the middle of the screen when the shop snaps to it.
            var entry = Add<Ship>("Ship" + n, store.Ships, new[] { 0, 0, .313f, .63f, .954f }[n]);
            entry.Shop = store;
            entry.ShipInfo = Tex("ShipInfo", 0, .6f, .3f, .2f, .5f, entry.transform);
            entry.Buy = Tex("Buy", 0, .35f, .1f, .1f, .5f, entry.transform);
            entry.Cost = Tex("Cost", 0, .45f, .1f, .05f, .5f, entry.transform);
            entry.ShipIcon = Tex("ShipIcon", 0, .75f, .2f, .2f, .5f, entry.transform);
            entry.ShipNum = n;
            entry.Price = price[n];
            entry.Dialog = dialog;
            entry.Okay = okay;
            entry.Cancel = cancel;
            entry.MoneyDialog = money;
            entry.MoneyOkay = moneyOkay;
            entry.PurchasedTexture = new Texture2D();
            entry.Spawn = ships[n];
            entry.MaxHealth = health[n];
            entry.MaxAmmo = ammo[n];
        }

        // The shop trigger is a sphere of radius 3 at (-20, 0, 15), with two MeshRenderer
        // children.
        var shopTrigger = Trig<ShopTrigger>("ShopTrigger", null, new Vector3(-20, 0, 15), 3);
        shopTrigger.Store = store;
        shopTrigger.Mark = Add<MeshRenderer>("Mark", shopTrigger.transform);
        shopTrigger.Marker = Add<MeshRenderer>("Marker", shopTrigger.transform);
        var shopIcon = Add<ShopIcon>(Tex("ShopIcon", .3f, .6f).gameObject);
        shopIcon.Store = store;
        shopIcon.Map = world;
        // ShopIconDisable sits on the same object as the icon it controls.
        Add<ShopIconDisable>(shopIcon.gameObject).Icon = shopIcon;

        var bar = Add<HealthBar2>("HealthBar");
        bar.Bar1 = Tex("Bar1", 0, .95f, 0, .03f);
        bar.Bar2 = Tex("Bar2", 0, .95f, 0, .03f);
        bar.Seg = new Texture();
        bar.End = new Texture();
        // Seg2 to Seg6 go across the top at x = .1 × n, from .2 for n=2 to .6 for n=6. Set skips
        // any of these that HealthBar2 lacks.
        for (int n = 2; n <= 6; n++) Set(bar, "Seg" + n, Tex("Seg" + n, .1f * n, .95f, .01f, .03f));
        bar.Count = Add<GUIText>("HealthCount", null, .1f, .9f);
        var ammoCount = Add<AmmoCount2>(Add<GUIText>("AmmoCount", null, .9f, .9f).gameObject);
        ammoCount.Circle = Tex("AmmoCircle", .9f, .9f);
        // The ammo counter gets 41 frame textures, Frame0 to Frame40.
        ammoCount.Images = Textures(41);
        var coins = Add<CoinCount>(Add<GUIText>("CoinCount", null, .7f, .95f).gameObject);
        // The coin counter reads the shop as Gold and steps by 10. It is green on gains, red on
        // losses and white otherwise.
        coins.Gold = store;
        coins.Increment = 10;
        coins.PosColor = Color.green;
        coins.NegColor = Color.red;
        coins.NormColor = Color.white;

        Transform sanPedro = Go("SanPedro", null, 0, 0, 40).transform;
        Add<MapIcon>(Tex("SanPedroIcon", 0, 0).gameObject).Target = sanPedro;
        Add<ObjectiveIcon>(Tex("ObjectiveIcon", 0, 0).gameObject).Map = map;
        Add<ChallengeIcon>(Tex("ChallengeIcon", 0, 0).gameObject).Map = map;
        // All four gates are built at the same spot, (0, 0, 30).
        foreach (var gate in new[] { "SanPedroGate", "CatanGate", "TikenharuGate", "TeraGate" }) Gate(gate, 0, 30);

        // The water is a trigger box 2000 units square around the origin.
        var water = Add<BoxCollider>("Water");
        water.isTrigger = true;
        water.size = new Vector3(2000, 1, 2000);
        Add<BoxCollider>("Terrain", null, 30, 0, -30).size = new Vector3(10, 6, 10);
        Pickup("Health", -10, -5);
        Pickup("Ammo", -14, -5);
        Pickup("Chest", -18, -5);
        // Seven patrol ships are spaced evenly on a circle of radius 90 at angle 2πi/7. For i=0
        // that is (0, 0, 90), and the next is about 51.4 degrees around.
        var patrol = new[] { typeof(EnemyShipScout), typeof(EnemyShipFrigate), typeof(EnemyShipDestroyer), typeof(EnemyShipCruiser),
            typeof(EnemyShipManOfWar), typeof(AztecScout), typeof(AztecFrigate) };
        for (int i = 0; i < patrol.Length; i++)
        {
            float a = i * 2 * (float)Math.PI / patrol.Length;
            Enemy(patrol[i], patrol[i].Name, null, new Vector3(90 * (float)Math.Sin(a), 0, 90 * (float)Math.Cos(a)));
        }
        // Ramirez's frigate waits far south at (0, 0, -150), and the fort sits at (0, 0, -60).
        Enemy(typeof(RamirezFrigate), "RamirezFrigate", null, new Vector3(0, 0, -150));
        Fort(typeof(FortWave), new Vector3(0, 0, -60));

        // The chest is built and then handed to Engine.Prefab, which makes it the spawner's Chest.
        var chest = Go("Chest");
        var chestCollider = Add<SphereCollider>(chest);
        chestCollider.isTrigger = true;
        chestCollider.radius = 2;
        Add<Treasure>(chest);
        var treasures = Add<TreasureSpawner>("Treasures");
        treasures.Chest = Engine.Prefab(chest);
        treasures.Icon = Go("TreasureIcon");
        // The ten treasure spots lie along z -20 at x = 10n - 55, so from -45 for n=1 to 45 for
        // n=10.
        for (int n = 1; n <= 10; n++) Set(treasures, "TreasureLoc" + n, Go("TreasureLoc" + n, treasures.transform, 10 * n - 55, 0, -20).transform);

        // Each quest sails north from its own start, west of the player's; a replay shares its quest's.
        var quest7 = Quest<QuestTBC>("Quest7", null, 7);
        // Each quest gets the prefab of the one after it for its GameObject field. Quest7 gets
        // null, and so do the replays.
        var quest6 = Quest<Quest6>("Quest6", quest7, 6);
        var quest5 = Quest<Quest5>("Quest5", quest6, 5);
        var quest4 = Quest<Quest4>("Quest4", quest5, 4);
        var quest3 = Quest<Quest3>("Quest3", quest4, 3);
        var quest2 = Quest<Quest2>("Quest2", quest3, 2);
        var quest1 = Quest<Quest1>("Quest1", quest2, 1);
        var quest0 = Quest<Quest0>("Quest0", quest1, 0);
        // Replays take the numbers of quests 3 to 6, so each replay's triggers sit at the same x
        // as its quest's: x = -25 × number.
        var replays = new[] { Quest<Quest3Replay>("Quest3Replay", null, 3), Quest<Quest4Replay>("Quest4Replay", null, 4),
            Quest<Quest5Replay>("Quest5Replay", null, 5), Quest<Quest6Replay>("Quest6Replay", null, 6) };
        string[] islands = { "Catan", "Tikenharu", "Kraken", "Terasia" };
        for (int i = 0; i < 4; i++)
        {
            var icon = Add<QuestIcon>(Tex("QuestIcon" + islands[i], 0, 0).gameObject);
            // The island targets lie along z 80 at x = 60i - 90: Catan -90, Tikenharu -30, Kraken
            // 30, Terasia 90.
            icon.Target = Go(islands[i], null, 60 * i - 90, 0, 80).transform;
            foreach (var star in new[] { "Bstar", "Sstar", "Gstar" })
            {
                var s = Go(star, icon.transform).transform;
                // The three star objects start at zero scale.
                s.localScale = Vector3.zero;
                Set(icon, star, s);
            }
            icon.Dialog = Clips(Go("Dialog" + islands[i]), "DialogOpen DialogClose");
            // The island dialogs' buttons step across the screen: island i has its buttons at x
            // .2i + .2.
            icon.Okay = Tex("Okay" + islands[i], .2f * i + .2f, .75f, .1f, .08f, 0);
            icon.Cancel = Tex("Cancel" + islands[i], .2f * i + .2f, .65f, .1f, .08f, 0);
            // Island i pairs with replays[i] and with quest name "Quest" + (i+3), so Catan maps to
            // Quest3 and Terasia to Quest6.
            icon.ReplayQuest = replays[i];
            icon.Quest = "Quest" + (i + 3);
            icon.Map = world;
            icon.MapCam = mapCam.transform;
        }

        var save = Add<SaveLoad>("PlayerSave");
        Add<AudioSource>(save.gameObject);
        // The save starts the player in ship 1. All four ship prefabs go into Ship1 to Ship4.
        save.Spawn = ships[1];
        for (int n = 1; n <= 4; n++) Set(save, "Ship" + n, ships[n]);
        save.Store = store;
        save.Music = music;
        for (int n = 1; n <= 10; n++)
        {
            // The lighthouse (2) lies east of the start, the others on the way north; the ship starts 6
            // units south of its checkpoint, clear of every trigger.
            var point = Trig<Checkpoint>("SavePoint" + n, null, new Vector3(n == 2 ? 15 : 0, 0, n < 3 ? 6 : 15 * n), 3);
            // Worked examples: SavePoint1 is at (0, 0, 6) with location (0, 0, 0). SavePoint2 is
            // at (15, 0, 6). SavePoint3 is at (0, 0, 45), and SavePoint10 is at (0, 0, 150).
            point.location = point.transform.position + new Vector3(0, 0, -6);
            point.Border = Go("Border", point.transform);
            Add<MeshRenderer>(point.Border);
            point.CheckpointNum = n;
            point.color = new Color(1, 1, 1, .5f);
            point.Fire = fireMarker.transform;
            point.MsgTicker = ticker;
            // This field name spells "Savepoint" with a lower-case p.
            Set(save, "Savepoint" + n, point);
        }
        var quests = new[] { quest0, quest1, quest2, quest3, quest4, quest5, quest6, quest7 };
        // The array order decides which quest prefab goes into each SaveLoad field, Quest0 to
        // Quest7.
        for (int n = 0; n <= 7; n++) Set(save, "Quest" + n, quests[n]);
    }

    /// <summary>A quest prefab: every field that the quest does not look up itself gets its object,
    /// triggers 12 units apart on a short sail north of the start and enemies beside them.</summary>
    public static GameObject Quest<T>(string name, GameObject next, int number) where T : MonoBehaviour
    {
        var root = Go(name);
        // PreIntro is listed first, so it is the default clip, lasting one second. The others last
        // 3, 3, 4 and 2 seconds.
        Clips(root, "PreIntro Intro=3 Quest1Start=3 Encounter=4 Return=2");
        var quest = Add<T>(root);
        Transform t = root.transform;
        // Step counts the non-nav triggers placed so far, and pos moves 12 units north per step.
        // For quest 2, the first trigger lands at (-50, 0, 25), the next at (-50, 0, 37), and an
        // enemy read after it 20 units east of that spot.
        int step = 0;
        // Fields are filled in the order GetFields returns them. The SpeechBubble, enemy and
        // Transform branches read fields set earlier in the loop (the Speech animation,
        // EscapeTrigger, Ramirez), so they rely on those having been filled already.
        foreach (var f in typeof(T).GetFields())
        {
            Type type = f.FieldType;
            var pos = new Vector3(-25 * number, 0, 25 + 12 * step);
            object value = null;
            if (type == typeof(QuestTrigger) || type == typeof(AreaTrigger) || type == typeof(EnemyAreaTrigger))
            {
                // NavArea sits at the quest's own origin with radius 6 and does not advance the
                // step.
                bool nav = f.Name == "NavArea";
                var trigger = Trig<MonoBehaviour>(type, f.Name, t, nav ? Vector3.zero : pos, nav ? 6 : 3);
                if (!nav) step++;
                if (type == typeof(QuestTrigger))
                {
                    // Quest0 waits on its trigger as it is; the others enable theirs when it is due.
                    trigger.enabled = typeof(T) == typeof(Quest0);
                    // Every quest trigger's collider starts disabled, whether or not the script
                    // itself is enabled.
                    trigger.collider.enabled = false;
                }
                value = trigger;
            }
            else if (type == typeof(Message) || type == typeof(QuestMessage))
            {
                var message = Add<Behaviour>(type, f.Name, t);
                Clips(message.gameObject, "MessageOpen MessageClose QuestMessageOpen QuestMessageClose");
                // Each message gets an Okay button at the shared OkayX, OkayY fractions, and Set
                // gives it to the message's Button field.
                Set(message, "Button", Tex("Okay", OkayX, OkayY, .1f, .1f, .5f, message.transform));
                value = message;
            }
            else if (type == typeof(Button)) value = Btn(f.Name, OkayX, OkayY, t);
            else if (type == typeof(Animation)) value = Clips(Go(f.Name, t), "SpeechBubble=2 MessageOpen MessageClose");
            else if (type == typeof(SpeechBubble))
            {
                // A bubble shares its object with the speech animation of the same name, if any.
                var speech = typeof(T).GetField(f.Name.Replace("Bubble", "Speech"));
                var g = speech != null && speech.FieldType == typeof(Animation) ? ((Animation)speech.GetValue(quest)).gameObject : Go(f.Name, t);
                // An object reused from a speech animation already has an Animation, so its clips
                // are left as they are.
                if (!g.animation) Clips(g, "SpeechBubble=2");
                value = Add<SpeechBubble>(g);
            }
            else if (type == typeof(GUITexture)) value = Tex(f.Name, .5f, .5f, 1, 1, 0, t);
            else if (type == typeof(AudioSource)) value = Add<AudioSource>(f.Name, t);
            else if (type == typeof(Rigidbody)) value = ball1.rigidbody;
            else if (type == typeof(GameObject)) value = next;
            else if (type == typeof(KrakenBoss)) value = Kraken(t, pos + new Vector3(20, 0, 0));
            else if (Hulls.ContainsKey(type))
            {
                var escape = typeof(T).GetField("EscapeTrigger");
                // A field named Ramirez becomes an object named "EnemyShip". When the quest has an
                // EscapeTrigger, its transform is passed on as the ship's escape area.
                var ship = Enemy(type, f.Name == "Ramirez" ? "EnemyShip" : f.Name, t, pos + new Vector3(20, 0, 0),
                    escape == null ? null : ((Component)escape.GetValue(quest)).transform);
                // Quest1 lets Ramirez loose after its messages and Quest6 Vayne after the encounter.
                ship.enabled = !(typeof(T) == typeof(Quest1) || f.Name == "VayneShip");
                value = ship;
            }
            else if (type == typeof(Transform) && f.Name != "Player")
            {
                // Ramirez's transform and bow guns serve the quest's fields of those names.
                var ramirez = typeof(T).GetField("Ramirez") == null ? null : (MonoBehaviour)typeof(T).GetField("Ramirez").GetValue(quest);
                value = ramirez && f.Name == "RamirezTrans" ? ramirez.transform
                    : ramirez && f.Name.StartsWith("FrontCannon") ? ramirez.GetType().GetField(f.Name).GetValue(ramirez) : Go(f.Name, t).transform;
            }
            // A value is still built for a Found type but not assigned, so the quest finds that
            // object itself.
            if (value != null && !Found.Contains(type)) f.SetValue(quest, value);
        }
        // Engine.Prefab receives the finished root, with all of its children.
        return Engine.Prefab(root);
    }

    /// <summary>An enemy ship with its guns, hull and wake, on a loop of four waypoints; with an
    /// escape area, the third waypoint lies in it.</summary>
    public static MonoBehaviour Enemy(Type type, string name, Transform parent, Vector3 pos, Transform escape = null)
    {
        // Body gives the ship a rigidbody, a box collider and an audio source. The script is then
        // added by runtime type.
        var g = Body(name, parent, pos);
        var ship = Add<MonoBehaviour>(type, g);
        // The model under the root sinks, so the Drop left at the root floats at the surface.
        Set(ship, "Ship", Go("Model", g.transform));
        // Ramirez holds out above the quests' escape line of 10 for ten hits, within the balls
        // that ship 1 and a crate give, and a heavier drag lets him make the turn within 2 units
        // of his second waypoint.
        Set(ship, "Health", type == typeof(VayneManOfWar) ? 60 : type == typeof(RamirezDestroyer) ? 20 : 10);
        // Only the Ramirez destroyer overrides the drag of 1 that Body sets.
        if (type == typeof(RamirezDestroyer)) g.rigidbody.drag = 2;
        Set(ship, "currentWaypoint", 1);
        Set(ship, "CannonBall", ball1.rigidbody);
        Set(ship, "Drop", ammoDrop);
        Set(ship, "Wake", Add<ParticleEmitter>("Wake", g.transform));
        // Without an escape area, the route bends around a point 10 units east. For pos (0, 0, 90)
        // the waypoints are (0, 0, 100), (5, 0, 90), (10, 0, 90) and (10, 0, 100). An escape
        // trigger is a child of the quest root, like these waypoints, so its local position is in
        // the same frame.
        Vector3 end = escape == null ? pos + new Vector3(10, 0, 0) : escape.localPosition;
        Vector3[] route = { pos + new Vector3(0, 0, 10), (pos + end) / 2, end, end + new Vector3(0, 0, 10) };
        // The waypoints hang under the ship's parent, not under the ship, so they stay fixed while
        // it sails.
        for (int i = 0; i < 4; i++) Set(ship, "Waypoint" + (i + 1), Go("Waypoint" + (i + 1), parent, route[i].x, 0, route[i].z).transform);
        // Half the SideCannon fields go to each side. Port guns are numbered 1 to guns and
        // starboard guns+1 to 2×guns. A script without such fields gets no side guns.
        int guns = type.GetFields().Count(f => f.Name.StartsWith("SideCannon")) / 2;
        Guns(ship, g.transform, "SideCannon", guns, -1, 1);
        Guns(ship, g.transform, "SideCannon", guns, 1, guns + 1);
        Bow(ship, g.transform);
        var hull = Hull(Hulls[type], g);
        // Every hull field typed as this ship's script is pointed back at the ship.
        foreach (var f in Hulls[type].GetFields()) if (f.FieldType == type) f.SetValue(hull, ship);
        return ship;
    }

    /// <summary>A fort of the given type with its cannons in a ring, its health and its ruin.</summary>
    public static MonoBehaviour Fort(Type type, Vector3 pos)
    {
        var g = Go(type.Name, null, pos.x, pos.y, pos.z);
        // The tag and the 6-unit box are what make the fort a target object.
        g.tag = "Destroyable";
        Add<BoxCollider>(g).size = new Vector3(6, 6, 6);
        Add<AudioSource>(g);
        var fort = Add<MonoBehaviour>(type, g);
        Set(fort, "Health", 10);
        Set(fort, "CannonBall", ball1.rigidbody);
        Set(fort, "Destroyed", Engine.Prefab(Go(type.Name + "Destroyed")));
        // Only fields named Cannon… that end in a digit count, so a field named CannonBall is not
        // taken as a gun.
        int count = type.GetFields().Count(f => f.Name.StartsWith("Cannon") && char.IsDigit(f.Name.Last()));
        for (int i = 1; i <= count; i++)
        {
            var gun = Go("Cannon" + i, g.transform).transform;
            // Gun i is turned 360i/count degrees and then pushed 3.5 units out along its own
            // facing, 1 up, which forms a ring. With four guns the yaws are 90, 180, 270 and 360.
            gun.localRotation = Quaternion.Euler(1, 360f * i / count, 0);
            gun.localPosition = gun.localRotation * new Vector3(0, 1, 3.5f);
            Set(fort, "Cannon" + i, gun);
        }
        return fort;
    }

    /// <summary>
    /// Builds a Kraken boss with three hits of health. Its hit sphere of radius 4 sits 5 units
    /// below the creature, and the surface splashes, camera and clips all hang under it.
    /// </summary>
    static KrakenBoss Kraken(Transform parent, Vector3 pos)
    {
        var g = Go("Kraken", parent, pos.x, pos.y, pos.z);
        Clips(g, "Surface=2 Roar=1 Dive=2 Die=2");
        var kraken = Add<Kraken>(g);
        var area = Go("KrakenHitArea", g.transform);
        kraken.Col = Add<SphereCollider>(area);
        kraken.Col.isTrigger = true;
        kraken.Col.radius = 4;
        kraken.Col.center = new Vector3(0, -5, 0);
        for (int n = 1; n <= 3; n++) Set(kraken, "SurfaceSplash" + n, Add<ParticleEmitter>("SurfaceSplash" + n, g.transform));
        kraken.KrakenCam = Clips(Go("KrakenCam", g.transform), "KrakenCam=3");
        var boss = Add<KrakenBoss>(g);
        boss.Kraken = kraken;
        boss.Hit = Add<KrakenCollision>(area);
        boss.Health = 3;
        // The array length sets the number of tentacles made below: two.
        boss.Tenticles = new Tenticle[2];
        for (int n = 0; n < 2; n++)
        {
            // The tentacles stand apart from the Kraken, which turns to face the player.
            var tentacle = Add<Tenticle>(Clips(Go("Tentacle" + n, parent), "Strike").gameObject);
            tentacle.SurfaceSplash = Add<ParticleEmitter>("SurfaceSplash", tentacle.transform);
            tentacle.WaterSplash = Add<ParticleEmitter>("WaterSplash", tentacle.transform);
            tentacle.PaticalPos = Go("SplashPos", tentacle.transform).transform;
            tentacle.Explosion = explosion;
            boss.Tenticles[n] = tentacle;
        }
        return boss;
    }

    /// <summary>A player ship prefab: numbered n, it fires CannonBalln.</summary>
    static GameObject PlayerShip(int n, int health, int ammo, int vv)
    {
        // Every player ship is built at the origin and tagged Player, which is how Program's
        // Status finds the ship in play.
        var g = Body("PlayerShip", null, Vector3.zero);
        g.tag = "Player";
        var control = Add<ShipControl>(g);
        var cannons = Add<Cannons>(g);
        control.Cannons = cannons;
        control.Health = control.MaxHealth = health;
        // Ammo starts full: the current and maximum values all equal the table value.
        control.MaxAmmo = cannons.Ammo = cannons.MaxAmmo = ammo;
        cannons.vv = vv;
        // Each ship number builds its own ball prefab, so CannonBall2 to CannonBall4 exist
        // alongside CannonBall1.
        cannons.CannonBall = Ball("CannonBall" + n).rigidbody;
        Guns(cannons, g.transform, "LeftCannon", 6, -1, 1);
        // Each side gets six guns numbered 1 to 6, kept apart by the LeftCannon and RightCannon
        // prefixes.
        Guns(cannons, g.transform, "RightCannon", 6, 1, 1);
        Bow(cannons, g.transform);
        ((PlayerHull)Hull(typeof(PlayerHull), g)).Hull = control;
        return Engine.Prefab(g);
    }

    /// <summary>
    /// Shared by player and enemy ships: a rigidbody with drag 1, a 2.4 × 2 × 4.4 box and an audio
    /// source, placed in the parent's coordinates.
    /// </summary>
    static GameObject Body(string name, Transform parent, Vector3 pos)
    {
        var g = Go(name, parent, pos.x, pos.y, pos.z);
        Add<Rigidbody>(g).drag = 1;
        Add<BoxCollider>(g).size = new Vector3(2.4f, 2, 4.4f);
        Add<AudioSource>(g);
        return g;
    }

    /// <summary>The hull: a trigger inside the ship's own collider, so rays meet the ship first.</summary>
    static Component Hull(Type type, GameObject ship)
    {
        var hull = Go("Hull", ship.transform);
        var box = Add<BoxCollider>(hull);
        // At 2 × 1.8 × 4, the hull box fits inside the 2.4 × 2 × 4.4 body collider.
        box.size = new Vector3(2, 1.8f, 4);
        box.isTrigger = true;
        return hull.AddComponent(type);
    }

    /// <summary>Guns prefix first.. down one side (-1 port, 1 starboard), each tilted down a degree so
    /// that its ball, which has no gravity, still meets the water some 17 units out.</summary>
    static void Guns(object script, Transform ship, string prefix, int count, float side, int first)
    {
        for (int i = 0; i < count; i++)
        {
            // Guns sit 1.3 out to the side, 1 up, spread evenly along z from -1.5 to 1.5. Six guns
            // are 0.6 apart. A single gun sits at 0, because the count-1 division would otherwise
            // be 0/0.
            var gun = Go(prefix + (first + i), ship, side * 1.3f, 1, count == 1 ? 0 : -1.5f + 3f * i / (count - 1)).transform;
            // A yaw of side × 90 points port guns along -x and starboard guns along +x.
            gun.localRotation = Quaternion.Euler(1, side * 90, 0);
            Set(script, prefix + (first + i), gun);
        }
    }

    static void Bow(object script, Transform ship)
    {
        foreach (var gun in new[] { "A", "B" })
        {
            // Gun A sits half a unit to port and gun B half a unit to starboard, both 2.4 forward
            // and tilted down one degree like the side guns.
            var t = Go("FrontCannon" + gun, ship, gun == "A" ? -.5f : .5f, 1, 2.4f).transform;
            t.localRotation = Quaternion.Euler(1, 0, 0);
            Set(script, "FrontCannon" + gun, t);
        }
    }

    static GameObject Ball(string name)
    {
        var g = Go(name);
        // A ball has no gravity, a trigger sphere of radius .2, the shared splash and explosion,
        // and a Despawn with a life of 3.
        Add<Rigidbody>(g).useGravity = false;
        var c = Add<SphereCollider>(g);
        c.isTrigger = true;
        c.radius = .2f;
        var ball = Add<CannonBall>(g);
        ball.Splash = splash;
        ball.Explosion = explosion;
        Add<Despawn>(g).Life = 3;
        return Engine.Prefab(g);
    }

    static GameObject Effect<T>(string name, params string[] emitters) where T : MonoBehaviour
    {
        var g = Go(name);
        var effect = Add<T>(g);
        // Each emitter name is both the child's name and the script field it is assigned to. A
        // name with no matching field is skipped.
        foreach (var e in emitters) Set(effect, e, Add<ParticleEmitter>(e, g.transform));
        return Engine.Prefab(g);
    }

    /// <summary>A pickup: the object named for what it gives, growing in under its parent.</summary>
    static GameObject Pickup(string name, float x, float z)
    {
        // The root is returned, not the child that carries the collider and the Pickup script.
        // Only the ammo drop is turned into a prefab, and that happens at its caller.
        var root = Go(name + "Pickup", null, x, 0, z);
        var g = Go(name, root.transform);
        var c = Add<SphereCollider>(g);
        c.isTrigger = true;
        c.radius = 1.5f;
        var pickup = Add<Pickup>(g);
        pickup.Particle1 = Add<ParticleSystem>("Particle1", g.transform);
        pickup.Particle2 = Add<ParticleSystem>("Particle2", g.transform);
        pickup.Ring = Go("Ring", g.transform);
        Add<MeshRenderer>(pickup.Ring);
        return root;
    }

    public static Gate Gate(string name, float x, float z)
    {
        var gate = Add<Gate>(name, null, x, 0, z);
        // The two leaves sit 2 units either side of the gate, turned 270 and 90 degrees.
        gate.Gate1 = Go("Gate1", gate.transform, -2).transform;
        gate.Gate1.localEulerAngles = new Vector3(0, 270, 0);
        gate.Gate2 = Go("Gate2", gate.transform, 2).transform;
        gate.Gate2.localEulerAngles = new Vector3(0, 90, 0);
        return gate;
    }

    /// <summary>A trigger sphere with the quest trigger's clips and a T, or the T the object already has.</summary>
    public static T Trig<T>(string name, Transform parent, Vector3 pos, float radius) where T : Component
    {
        return (T)Trig<T>(typeof(T), name, parent, pos, radius);
    }

    static T Trig<T>(Type type, string name, Transform parent, Vector3 pos, float radius) where T : Component
    {
        var g = Go(name, parent, pos.x, pos.y, pos.z);
        var c = Add<SphereCollider>(g);
        c.isTrigger = true;
        c.radius = radius;
        Clips(g, "QuestTriggerOpen QuestTrigger QuestTriggerClose");
        // The component is added only when the object does not already have one of that type.
        // Every trigger gets the three QuestTrigger clips, with QuestTriggerOpen as the default.
        return (T)(g.GetComponent(type) ?? g.AddComponent(type));
    }

    /// <summary>
    /// Every button is a .1 by .1 texture at half alpha.
    /// </summary>
    static Button Btn(string name, float x, float y, Transform parent = null) { return Add<Button>(Tex(name, x, y, .1f, .1f, .5f, parent).gameObject); }

    /// <summary>A GUI texture at a viewport position, scaled to a fraction of the screen.</summary>
    public static GUITexture Tex(string name, float x, float y, float w = .1f, float h = .1f, float alpha = .5f, Transform parent = null)
    {
        // The viewport fractions go into the local position, so they are relative to the parent
        // when one is given.
        var t = Add<GUITexture>(name, parent, x, y);
        t.transform.localScale = new Vector3(w, h, 1);
        t.color = new Color(.5f, .5f, .5f, alpha);
        return t;
    }

    /// <summary>
    /// Frame textures are named by index: Frame0, Frame1 and so on.
    /// </summary>
    static Texture[] Textures(int count) { return Enumerable.Range(0, count).Select(i => new Texture { name = "Frame" + i }).ToArray(); }

    /// <summary>Clips given as "Name" (one second) or "Name=seconds"; the first is the default clip.</summary>
    static Animation Clips(GameObject g, string clips)
    {
        // An existing Animation is reused, so a second call adds clips without replacing them. For
        // "Intro=3", the clip is Intro with length 3. "PreIntro" alone gets length 1. Parsing uses
        // the invariant culture, so "1.5" reads the same everywhere.
        var a = g.animation ? g.animation : g.AddComponent<Animation>();
        foreach (var clip in clips.Split(' '))
        {
            var part = clip.Split('=');
            a.AddClip(part[0], part.Length > 1 ? float.Parse(part[1], CultureInfo.InvariantCulture) : 1);
        }
        return a;
    }

    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // The parent is set before the local position, so x, y and z are relative to the parent.
        // With no parent they are world coordinates.
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }
    static T Add<T>(Type type, GameObject g) where T : Component { return (T)g.AddComponent(type); }
    static T Add<T>(Type type, string name, Transform parent) where T : Component { return Add<T>(type, Go(name, parent)); }
    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component { return Go(name, parent, x, y, z).AddComponent<T>(); }

    /// <summary>Sets a field where the script has one; the ship and fort scripts differ in their fields.</summary>
    static void Set(object target, string field, object value)
    {
        // GetField with no flags finds only public fields. A missing field is ignored, but a value
        // of the wrong type makes SetValue throw.
        var f = target.GetType().GetField(field);
        if (f != null) f.SetValue(target, value);
    }
}
