// The sailing, battle and saving jobs and the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SailingTests : Play
{
    static Transform Child(Component of, string name) { return of.transform.Cast<Transform>().First(c => c.name == name); }

    /// <summary>Places the wheel at (200, 200) and holds the stick at (x, y) of its travel.</summary>
    static void Stick(float x, float y, int frames)
    {
        Touch(200, 200, TouchPhase.Began);
        for (int i = 0; i < frames; i++) Touch(200 + 80 * x, 200 + 80 * y, i == 0 ? TouchPhase.Moved : TouchPhase.Stationary);
    }

    [Fact]
    public void StartPlaysTheInputLinesAndAFreshGameStartsTheTutorial()
    {
        // Console input and output are swapped for in-memory readers and writers so that Main's
        // text can be read back.
        var output = new StringWriter();
        var stdout = Console.Out;
        Console.SetIn(new StringReader("wait 5\ntouch 1 720 192\n"));
        Console.SetOut(output);
        // Output is restored in finally so that a throwing Main does not leave later tests writing
        // into this buffer.
        try { Program.Main(new string[0]); }
        finally { Console.SetOut(stdout); }
        // Trim drops the trailing newline, so the split yields exactly the printed lines.
        var lines = output.ToString().Trim().Split('\n');
        Assert.Equal(2, lines.Length);
        // No prefs are set, so the ship has the fresh values of 50 health, 20 ammo and 0 coins.
        // StartsWith leaves the rest of the line unchecked.
        Assert.StartsWith("t=0.10 ship=(0.0, 0.0, 0.0) health=50 ammo=20 coins=0 shop=Closed menu=Closed", lines[0]);
        // Without a Quest0 pref the tutorial quest is spawned and plays its Intro clip along with
        // the intro music.
        Assert.Equal("Intro", GameObject.Find("Quest0(Clone)").animation.played);
        Assert.True(Find<MusicMan>("Music").Intro.isPlaying);
    }

    [Fact]
    public void TheWheelGoesWhereTheTouchBeginsAndTheStickTurnsAndPushesTheShip()
    {
        // Quest0 given as Comp skips the tutorial that the fresh game above starts, so the ship
        // sails freely from the first frame.
        Start("Quest0", "Comp");
        var ship = Player;
        var joystick = Find<FloatingJoystick>("Joystick");
        Stick(1, 0, 60);
        Assert.True(joystick.Wheel.enabled);
        // The wheel's inset is set from the begin point at (200, 200), not from the later finger
        // at (280, 200).
        Assert.Equal(89, joystick.Wheel.pixelInset.x);
        // Full travel to the right, 80 pixels, reads as 1 on the stick's x.
        Assert.Equal(new Vector2(1, 0).x, joystick.position.x);
        // The camera pivot has not turned yet, so "right" is east.
        Assert.True(Vector3.Dot(ship.transform.forward, Vector3.right) > 0.5f);
        Assert.True(ship.rigidbody.velocity.magnitude > 1);
        // A frame with no touches hides the wheel and returns the stick to the centre.
        Frames(1);
        Assert.False(joystick.Wheel.enabled);
        Assert.Equal(0, joystick.position.x);
        // Once the stick is released the ship only coasts, so its speed falls.
        float speed = ship.rigidbody.velocity.magnitude;
        Frames(10);
        Assert.True(ship.rigidbody.velocity.magnitude < speed);
        Seconds(3);
        var pivot = GameObject.Find("CameraPivot").transform;
        // After three seconds the pivot is nearer the ship than the origin is, which shows it has
        // followed the ship away from the start.
        Assert.True(Vector3.Distance(pivot.position, ship.transform.position) < Vector3.Distance(Vector3.zero, ship.transform.position));
        // The audio listener keeps the pivot's x.
        Assert.Equal(pivot.position.x, GameObject.Find("Listener").transform.position.x);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void BelowPointFourOfTravelTheShipOnlyTurns()
    {
        Start("Quest0", "Comp");
        // At 0.3 the finger is 24 pixels out, under the 0.4 threshold of 32 pixels, so the ship
        // turns toward the east but gains no speed.
        Stick(0.3f, 0, 30);
        Assert.Equal(0, Player.rigidbody.velocity.magnitude);
        Assert.True(Player.transform.forward.x > 0.1f);
        // At 0.5, 40 pixels, two frames are enough to move it.
        Stick(0.5f, 0, 2);
        Assert.True(Player.rigidbody.velocity.magnitude > 0);
    }

    [Fact]
    public void TheFireButtonsFireVolleysThatCostAmmoAndReloadPerSide()
    {
        Start("Quest0", "Comp");
        var cannons = Player.Cannons;
        // A forward volley is two balls and costs two ammo, 20 to 18.
        Tap(Find<GUITexture>("FireForward"));
        Assert.Equal(2, Count("CannonBall1(Clone)"));
        Assert.Equal(18, cannons.Ammo);
        // A side volley is three balls, so there are five balls and 15 ammo.
        Tap(Find<GUITexture>("FireLeft"));
        Assert.Equal(5, Count("CannonBall1(Clone)"));
        Assert.Equal(15, cannons.Ammo);
        var ball = Objects("CannonBall1(Clone)").Last();
        // The last ball spawned flies along LeftCannon3's facing.
        Assert.True(Vector3.Dot(ball.rigidbody.velocity.normalized, cannons.LeftCannon3.forward) > 0.99f);
        // The left side is still reloading, so only the right volley fires: 15 to 12 is three
        // balls, not six.
        Tap(Find<GUITexture>("FireLeft"));
        Tap(Find<GUITexture>("FireRight"));
        Assert.Equal(12, cannons.Ammo);
        // A second later the forward side has reloaded, and the two-finger frame below costs its
        // two ammo, 12 to 10.
        Seconds(1);
        // A finger that begins on the wheel in the same frame, later in the list, does not cancel a fire.
        Input.touches = new[] { new Touch { position = Centre(Find<GUITexture>("FireForward")), phase = TouchPhase.Began },
            new Touch { fingerId = 1, position = new Vector2(200, 200), phase = TouchPhase.Began } };
        Frames(1);
        Input.touches = new Touch[0];
        Assert.Equal(10, cannons.Ammo);
        Seconds(1);
        // With no ammo a tap fires nothing and starts no reload.
        cannons.Ammo = 0;
        Tap(Find<GUITexture>("FireForward"));
        Assert.Equal(0, cannons.Ammo);
        Assert.False(cannons.Reloading);
    }

    [Fact]
    public void BroadsidesGrowWithVvAndOnlyAmmoAboveZeroIsChecked()
    {
        Start("Quest0", "Comp");
        var cannons = Player.Cannons;
        // Each pair is a vv value and the size of the right broadside it gives: 8 gives 3, 9 gives
        // 4, 11 gives 5 and 13 gives 6.
        foreach (var step in new[] { new[] { 8, 3 }, new[] { 9, 4 }, new[] { 11, 5 }, new[] { 13, 6 } })
        {
            cannons.vv = step[0];
            // Ammo is refilled each round so the drop from 20 equals the broadside's size.
            cannons.Ammo = 20;
            int before = Count("CannonBall1(Clone)");
            Tap(Find<GUITexture>("FireRight"));
            Assert.Equal(step[1], Count("CannonBall1(Clone)") - before);
            Assert.Equal(20 - step[1], cannons.Ammo);
            // The second's wait lets the right side reload before the next round.
            Seconds(1);
        }
        // The check passes at 1, and the two-ball forward volley takes the ammo to -1.
        cannons.Ammo = 1;
        Tap(Find<GUITexture>("FireForward"));
        Assert.Equal(-1, cannons.Ammo);
    }

    [Fact]
    public void BallsDamageHullsByTheirNumberAndLeaveSplashesAndExplosions()
    {
        Start("Quest0", "Comp");
        var scout = Find<EnemyShipScout>("EnemyShipScout");
        // CannonBall3 takes three points off a scout hull: 10 to 7 after the two frames it needs
        // to land.
        scout.Health = 10;
        Shoot("CannonBall3(Clone)", Child(scout, "Hull"));
        Frames(2);
        Assert.Equal(7, scout.Health);
        var water = Shoot("CannonBall1(Clone)", Player);
        // The ball aimed at the player is moved out to open water, so it lands as a splash.
        water.transform.position = new Vector3(0, 0, -30);
        var terrain = Shoot("CannonBall1(Clone)", GameObject.Find("Terrain").transform);
        var fort = Shoot("CannonBall1(Clone)", GameObject.Find("FortWave").transform);
        Frames(2);
        // All three balls are gone, so Unity's null test makes each false.
        Assert.False(water || terrain || fort);
        // Water leaves one splash, and the terrain and fort hits leave two explosions.
        Assert.Equal(1, Count("Splash(Clone)"));
        Assert.Equal(2, Count("Explosion(Clone)"));
        // By 0.6 seconds both effects have stopped emitting; three more seconds remove them.
        Seconds(0.6f);
        Assert.False(Objects("Splash(Clone)")[0].GetComponent<Splash>().fountain.emit);
        Assert.False(Objects("Explosion(Clone)")[0].GetComponent<Explosion>().Particles.emit);
        Seconds(3);
        Assert.Equal(0, Count("Splash(Clone)") + Count("Explosion(Clone)"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EachHullTakesTheDigitOfTheBallsNameAndHullCollision2OnlyTheUnnumberedBall()
    {
        Start("Quest0", "Comp");
        var ships = new[] { typeof(EnemyShipScout), typeof(EnemyShipFrigate), typeof(EnemyShipDestroyer), typeof(EnemyShipCruiser),
            typeof(EnemyShipManOfWar), typeof(AztecScout), typeof(AztecFrigate), typeof(RamirezDestroyer), typeof(RamirezFrigate), typeof(VayneManOfWar) }
            .Select((t, i) => Level.Enemy(t, "Target", null, new Vector3(200 + 20 * i, 0, 200))).ToList();
        // The types' Health fields are read and written by name through reflection.
        var health = ships.Select(s => (System.Reflection.FieldInfo)s.GetType().GetField("Health")).ToList();
        for (int i = 0; i < ships.Count; i++) health[i].SetValue(ships[i], 100);
        Player.Health = 100;
        // The player's hull is the eleventh target, after the ten enemy hulls.
        var hulls = ships.Cast<Component>().Concat(new[] { Player }).Select(s => Child(s, "Hull")).ToList();
        // A second hull script is added to the scout's hull only.
        var extra = hulls[0].gameObject.AddComponent<HullCollision2>();
        extra.Scout = (EnemyShipScout)ships[0];
        // Seven balls hit each hull in turn. The numbered ones from 1 to 5 take 15 in all, so 100
        // becomes 85 and the unnumbered ball and ball 6 take nothing from a plain hull.
        foreach (var name in new[] { "CannonBall1(Clone)", "CannonBall2(Clone)", "CannonBall3(Clone)", "CannonBall4(Clone)", "CannonBall5(Clone)", "CannonBall(Clone)", "CannonBall6(Clone)" })
        {
            foreach (var hull in hulls) Shoot(name, hull);
            Frames(2);
        }
        // The scout loses one more point, 100 to 84, through the added HullCollision2, which takes
        // only the unnumbered ball.
        Assert.Equal(84, health[0].GetValue(ships[0]));
        for (int i = 1; i < ships.Count; i++) Assert.Equal(85, health[i].GetValue(ships[i]));
        Assert.Equal(85, Player.Health);
    }

    [Fact]
    public void EnemyShipsPatrolAttackWithinThirtyAndSinkDroppingTheirDrop()
    {
        Start("Quest0", "Comp");
        foreach (var type in new[] { typeof(EnemyShipScout), typeof(EnemyShipFrigate), typeof(EnemyShipDestroyer), typeof(EnemyShipCruiser),
            typeof(EnemyShipManOfWar), typeof(AztecScout), typeof(AztecFrigate) })
        {
            // Each ship is fetched by the GameObject named after its type, and its fields are read
            // through reflection.
            var ship = (MonoBehaviour)GameObject.Find(type.Name).GetComponent(type);
            Func<string, object> get = f => type.GetField(f).GetValue(ship);
            // The player is kept far off so the ship patrols instead of attacking.
            Player.transform.position = new Vector3(0, 0, -200);
            ship.transform.position = ((Transform)get("Waypoint4")).position;
            // Waypoint 4 is the last, so one frame later the ship heads back to waypoint 1.
            type.GetField("currentWaypoint").SetValue(ship, 4);
            Frames(1);
            Assert.Equal(1, get("currentWaypoint"));
            Vector3 from = ship.transform.position;
            Frames(20);
            Assert.NotEqual(from, ship.transform.position);

            // Beside the player, the ship's ray meets it and a broadside goes off.
            ship.rigidbody.velocity = Vector3.zero;
            // The player is put 8 units off the ship's starboard side.
            Player.transform.position = ship.transform.position + ship.transform.right * 8;
            int balls = Count("CannonBall1(Clone)");
            Frames(1);
            Assert.True(Count("CannonBall1(Clone)") > balls, type.Name);
            // A volley sets reloading; it clears within 1.1 seconds while the player is out of
            // reach.
            Assert.True((bool)get("reloading"));
            Player.transform.position = new Vector3(0, 0, -200);
            Seconds(1.1f);
            Assert.False((bool)get("reloading"));

            type.GetField("Health").SetValue(ship, 0);
            int drops = Count("AmmoPickup(Clone)");
            // A slow frame of three physics steps starts three sinkings; still one drop comes of them.
            Engine.Frame(3);
            Seconds(1);
            // After a second the hull has gone under water, after two the wake stops, and by 4.1
            // seconds the ship is gone.
            Assert.True(((GameObject)get("Ship")).transform.position.y < 0);
            Seconds(1);
            Assert.False(((ParticleEmitter)get("Wake")).emit);
            Seconds(2.1f);
            Assert.False(ship, type.Name);
            // Its single ammo pickup lies at water level, y = 0.
            Assert.Equal(drops + 1, Count("AmmoPickup(Clone)"));
            Assert.Equal(0, Objects("AmmoPickup(Clone)").Last().transform.position.y);
        }
    }

    [Fact]
    public void EnemiesCloseInBeyondTenStrafeWithinAndReloadForOneSecond()
    {
        Start("Quest0", "Comp");
        var scout = Find<EnemyShipScout>("EnemyShipScout");
        // The player is 25 units ahead in z, past the 10-unit close-in range, and the scout is
        // turned to face east after one frame.
        Player.transform.position = scout.transform.position + new Vector3(0, 0, 25);
        Frames(1);
        scout.transform.rotation = Quaternion.LookRotation(Vector3.right);
        float distance = Vector3.Distance(scout.transform.position, Player.transform.position);
        Frames(30);
        Assert.True(Vector3.Distance(scout.transform.position, Player.transform.position) < distance);
        // Closing in has turned the scout back toward the player in +z.
        Assert.True(Vector3.Dot(scout.transform.forward, Vector3.forward) > 0.2f);

        // Within 10 the ship turns aside, and its volleys come a second apart.
        scout.rigidbody.velocity = Vector3.zero;
        scout.transform.rotation = Quaternion.identity;
        // At 6 units to the west it is within 10, so it strafes.
        Player.transform.position = scout.transform.position + new Vector3(-6, 0, 0);
        // The volley comes within the first 0.02 seconds and the scout turns aside.
        Assert.Equal(3, Fired("CannonBall1(Clone)", 0.02f));
        Assert.NotEqual(Quaternion.identity.y, scout.transform.rotation.y);
        Seconds(0.9f);
        // The player is moved to the port side, 6 units away, which the scout's next volley fires
        // toward.
        Player.transform.position = scout.transform.position - scout.transform.right * 6;
        // Nothing fires in the next 0.04 seconds, 0.94 seconds in all, and three balls come in the
        // following 0.1, so the volleys are about one second apart.
        Assert.Equal(0, Fired("CannonBall1(Clone)", 0.04f));
        Assert.Equal(3, Fired("CannonBall1(Clone)", 0.1f));
    }

    [Fact]
    public void RamirezAttacksOrEscapesAndVayneAttacksOnlyWhenHurt()
    {
        Start("Quest0", "Comp");
        // Ramirez starts 25 units east of the player at (0, 0, 75), and the frigate 50 units south
        // of it.
        var ramirez = (RamirezDestroyer)Level.Enemy(typeof(RamirezDestroyer), "EnemyShip", null, new Vector3(25, 0, 75));
        var frigate = Find<RamirezFrigate>("RamirezFrigate");
        var vayne = (VayneManOfWar)Level.Enemy(typeof(VayneManOfWar), "Vayne", null, new Vector3(100, 0, 0));
        Player.transform.position = new Vector3(0, 0, 75);
        frigate.transform.position = new Vector3(0, 0, 25);
        frigate.transform.rotation = Quaternion.LookRotation(Vector3.right);
        // Vayne starts 30 units from the player.
        vayne.transform.position = new Vector3(30, 0, 75);
        Frames(40);
        // Ramirez at 25 and the frigate at 50 turn toward the player; Vayne, unhurt, patrols.
        Assert.True(ramirez.transform.forward.x < -0.2f);
        Assert.True(frigate.transform.forward.z > 0.2f);
        // Unhurt, Vayne keeps to its patrol toward Waypoint1.
        Assert.Equal(1, vayne.currentWaypoint);
        Assert.True(Vector3.Dot(vayne.transform.forward, (vayne.Waypoint1.position - vayne.transform.position).normalized) > 0.5f);
        // At 45 health Vayne turns on the player.
        vayne.Health = 45;
        Frames(100);
        Assert.True(Vector3.Dot(vayne.transform.forward, (Player.transform.position - vayne.transform.position).normalized) > 0.5f);
        // Within 14 the ship turns to starboard from any heading, by degrees.
        vayne.transform.rotation = Quaternion.Euler(0, 200, 0);
        // The player is 8 units behind the ship.
        Player.transform.position = vayne.transform.position - vayne.transform.forward * 8;
        Frames(20);
        // Twenty frames turn it only a few degrees clockwise, from 200 to no more than 202.
        Assert.InRange(vayne.transform.rotation.eulerAngles.y, 200.1f, 202);

        // When escaping, Ramirez leaves the scene within the limit of 20 given to Until.
        ramirez.escape = true;
        Until(() => !ramirez, 20);
    }

    [Fact]
    public void FortsFireTheirPatternWithinThirtyAndFallToRuins()
    {
        Start("Quest0", "Comp");
        // The shots of the first frame, of the whole pattern, and the seconds until it fires again.
        var shots = new[] { new[] { 1, 8, 4 }, new[] { 1, 6, 3 }, new[] { 4, 4, 2 }, new[] { 4, 8, 4 }, new[] { 4, 8, 4 }, new[] { 3, 5, 4 } };
        var types = new[] { typeof(FortWave), typeof(FortHalfWave), typeof(FortQuad), typeof(FortOct), typeof(FortAlt), typeof(FortHalfAlt) };
        for (int i = 0; i < types.Length; i++)
        {
            // Each fort is placed at (300, 0, 100 i), with the player 20 units north, inside the
            // 30-unit range.
            var fort = Level.Fort(types[i], new Vector3(300, 0, 100 * i));
            Player.transform.position = new Vector3(300, 0, 100 * i + 20);
            Assert.Equal(shots[i][0], Fired("CannonBall1(Clone)", 0.02f));
            // The rest of the pattern fires before the period ends. For FortQuad the table gives 4
            // shots, 4 in all and 2 seconds, so none come in the following 1.96 seconds and four
            // come again in the next 0.06.
            Assert.Equal(shots[i][1] - shots[i][0], Fired("CannonBall1(Clone)", shots[i][2] - 0.04f));
            Assert.Equal(shots[i][0], Fired("CannonBall1(Clone)", 0.06f));
            Player.transform.position = new Vector3(0, 0, -200);
            Seconds(shots[i][2]);
            // FortQuad and FortOct take the unnumbered ball and the other forts take CannonBall1.
            bool unnumbered = types[i] == typeof(FortQuad) || types[i] == typeof(FortOct);
            for (int hit = 0; hit < 10; hit++) { Shoot(unnumbered ? "CannonBall(Clone)" : "CannonBall1(Clone)", fort); Frames(1); }
            Frames(1);
            // Ten hits leave the fort gone, with one ruin spawned in its place.
            Assert.False(fort);
            Assert.Equal(1, Count(types[i].Name + "Destroyed(Clone)"));
        }
    }

    [Fact]
    public void AShipBelowOneHealthSinksThenTheSaveBringsANewOne()
    {
        // The saved game is at checkpoint 3 with 40 health, 9 ammo and 300 coins.
        Start("Quest0", "Comp", "Location", 3, "Health", 40, "Ammo", 9, "Coins", 300);
        var old = Player;
        old.Health = 0;
        // Sinking disables the joystick and the ship's collider.
        Frames(2);
        Assert.False(Find<FloatingJoystick>("Joystick").enabled);
        Assert.False(old.collider.enabled);
        Seconds(2.9f);
        // By 2.9 seconds the old ship is below -2.8, and it is destroyed afterwards.
        Assert.True(old.transform.position.y < -2.8f);
        Until(() => !old);
        Frames(1);
        // Player is read anew because the old ship is destroyed and a new one spawned.
        var ship = Player;
        // The new ship comes back at the saved checkpoint with the saved health and ammo, and
        // steering works again.
        Assert.Equal(Find<Checkpoint>("SavePoint3").location, ship.transform.position);
        Assert.Equal(40, ship.Health);
        Assert.Equal(9, ship.Cannons.Ammo);
        Assert.True(Find<FloatingJoystick>("Joystick").enabled);
        Stick(0, 1, 20);
        Assert.True(ship.rigidbody.velocity.magnitude > 0);
    }

    [Fact]
    public void SailingIntoACheckpointSavesTheGame()
    {
        Start("Quest0", "Comp");
        Player.Health = 33;
        Find<Shop>("Shop").Coins = 70;
        var point = Find<Checkpoint>("SavePoint3");
        Sail(point);
        // The checkpoint saves its location, the live health, the untouched 20 ammo and the shop's
        // coins.
        Assert.Equal(3, PlayerPrefs.GetInt("Location"));
        Assert.Equal(33, PlayerPrefs.GetInt("Health"));
        Assert.Equal(20, PlayerPrefs.GetInt("Ammo"));
        Assert.Equal(70, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("Game Saved", Find<GUIText>("Ticker").text);
        // A fire is placed 7 units above the point.
        Assert.Equal(point.transform.position + new Vector3(0, 7, 0), GameObject.Find("Fire").transform.position);
        Seconds(1);
        // Within a second the reached point fades out and the next one, SavePoint4, shows.
        Assert.True(point.color.a < 0.01f);
        Assert.True(Find<Checkpoint>("SavePoint4").color.a > 0.49f);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheSavedCheckpointDoesNotSaveAgain()
    {
        // The save already names checkpoint 3, so sailing into it again leaves the saved 44 health
        // in place of the live 12.
        Start("Quest0", "Comp", "Location", 3, "Health", 44);
        Frames(2);
        Player.Health = 12;
        Sail(Find<Checkpoint>("SavePoint3"));
        Assert.Equal(44, PlayerPrefs.GetInt("Health"));
    }

    [Fact]
    public void LoadingBringsTheBoughtShipItsStatsAndTheActiveQuests()
    {
        // The prefs are written by hand and the scene is loaded directly, in place of the Start
        // helper.
        PlayerPrefs.SetInt("CurrentShip", 2);
        PlayerPrefs.SetInt("Location", 4);
        PlayerPrefs.SetInt("Health", 61);
        PlayerPrefs.SetInt("Ammo", 7);
        PlayerPrefs.SetInt("Coins", 120);
        PlayerPrefs.SetString("Quest0", "Comp");
        PlayerPrefs.SetString("Quest2", "Active");
        Engine.Load(0);
        Frames(1);
        // Ship 2 has 100 maximum health and spawns at SavePoint4 full, and the saved 61 health
        // replaces that a frame later.
        Assert.Equal(100, Player.MaxHealth);
        Assert.Equal(Find<Checkpoint>("SavePoint4").location, Player.transform.position);
        Assert.Equal(100, Player.Health);
        Frames(1);
        Assert.Equal(61, Player.Health);
        Assert.Equal(7, Player.Cannons.Ammo);
        Assert.Equal(120, Find<Shop>("Shop").Coins);
        // Quest2 is Active, so its quest object spawns; Quest0 is Comp, so its object does not.
        Assert.NotNull(GameObject.Find("Quest2(Clone)"));
        Assert.Null(GameObject.Find("Quest0(Clone)"));
        Assert.True(Find<MusicMan>("Music").Background.isPlaying);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void OddShipNumbersKeepSpawnAndLocationZeroRestoresNothing()
    {
        // Ship number 5 leaves the 50-health ship. With no Location the saved health of 3 is not
        // applied and the ship stays at the origin.
        Start("CurrentShip", 5, "Health", 3, "Quest0", "Comp");
        Assert.Equal(50, Player.MaxHealth);
        Assert.Equal(50, Player.Health);
        Assert.Equal(Vector3.zero, Player.transform.position);
        Assert.False(Find<MusicMan>("Music").Intro.isPlaying);
    }

    [Fact]
    public void PickupsGiveHealthAmmoAndGoldThenShrinkAway()
    {
        Start("Quest0", "Comp");
        var health = GameObject.Find("Health");
        // Pickups grow from below 0.1 to full size within 1.2 seconds.
        Assert.True(health.transform.localScale.x < 0.1f);
        Seconds(1.2f);
        Assert.True(health.transform.localScale.x >= 1);
        Player.Health = 45;
        // 45 plus 10 is capped at the maximum of 50.
        Sail(health.transform);
        Assert.Equal(50, Player.Health);
        Assert.Equal("+ 10 Health", Find<GUIText>("Ticker").text);
        Player.Cannons.Ammo = 4;
        // Ammo gains 10, 4 to 14, and the chest gives 100 gold.
        Sail(GameObject.Find("Ammo").transform);
        Assert.Equal(14, Player.Cannons.Ammo);
        Sail(GameObject.Find("Chest").transform);
        Assert.Equal(100, Find<Shop>("Shop").Coins);
        Assert.Equal("+ 100 Gold", Find<GUIText>("Ticker").text);
        Seconds(1);
        // Once taken, the pickup shrinks and is gone after about four seconds.
        Assert.True(health.transform.localScale.x < 1);
        Seconds(3.1f);
        Assert.Null(GameObject.Find("HealthPickup"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ActiveTreasuresAppearAndAFoundOneNoLonger()
    {
        // One chest spawns for the Active Treasure2 at its location; the Found Treasure5 spawns
        // none.
        Start("Quest0", "Comp", "Treasure2", "Active", "Treasure5", "Found");
        var chest = GameObject.Find("Chest(Clone)");
        Assert.Equal(1, Count("Chest(Clone)"));
        Assert.Equal(Find<Transform>("TreasureLoc2").position, chest.transform.position);
        Sail(chest.transform);
        // Taking the chest marks it Found, so it no longer spawns when the scene loads again.
        Assert.Equal("Found", PlayerPrefs.GetString("Treasure2"));
        Engine.Load(0);
        Frames(2);
        Assert.Equal(0, Count("Chest(Clone)"));
    }
}
