/*
 * Tests for stage props: each test builds a small scene from bare GameObjects, wires the prop's
 * public fields by hand, then drives it with Host.Step, Host.Run or direct SendMessage calls to
 * Unity callbacks. Asserts read back transforms, renderer and collider state, AudioSource play
 * counts, the GamePad rumble motor and the static flags in Config, Movement, GroundCheck and
 * AirDash. The StageTest base constructor resets those statics, so a test that sets one, such as
 * DoorTeleport.inAnimation or GroundCheck.isGrounded, must set it itself. Tests that enter
 * OnBecameVisible or OnDrawGizmos call them by name rather than relying on a renderer or editor.
 */
using UnityEngine;
using Xunit;

public class StagePropsTests : StageTest
{
    /// <summary>
    /// Maps eulerAngles.z from 0..360 into -180..180 so clockwise turns read as negative; for
    /// example 335 becomes -25.
    /// </summary>
    static float Z(GameObject g) { float z = g.transform.eulerAngles.z; return z > 180 ? z - 360 : z; }

    static GameObject Child(GameObject parent, string name, float x, float y, params System.Type[] components)
    {
        GameObject g = Make(name, 0, 0, components);
        g.transform.SetParent(parent.transform);
        // The local position is set after SetParent, so x and y are relative to the parent; Make
        // has already placed the object at the world origin.
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static float Alpha(GameObject g)
    {
        MaterialPropertyBlock mpb = new MaterialPropertyBlock();
        g.GetComponent<MeshRenderer>().GetPropertyBlock(mpb);
        // Fades are read from the renderer's MaterialPropertyBlock, not from its material, so a
        // value set only on the material would read here as the block's default.
        return mpb.GetColor("_Color").a;
    }

    /// <summary>
    /// Source list for the StringInList test, which finds this method by its name.
    /// </summary>
    public static string[] Names() => new[] { "a", "b" };

    [Fact]
    public void SpinAndSpikeBallTurnEachFixedStepBySpeedAndDirection()
    {
        Spin up = Make("Spin", 0, 0, typeof(Spin)).GetComponent<Spin>();
        up.spinSpeed = 5;
        Spin down = Make("Spin", 0, 0, typeof(Spin)).GetComponent<Spin>();
        down.spinSpeed = 5;
        down.spinDirection = 0;
        GameObject clockwise = Make("Ball", 0, 0, typeof(SpikeBall));
        SpikeBall counter = Make("Ball", 0, 0, typeof(SpikeBall)).GetComponent<SpikeBall>();
        counter.speed = SpikeBall.Speed.Slower;
        counter.direction = SpikeBall.Direction.CounterClockwise;
        Host.Run(0.1f);
        // Over 0.1 s, spinSpeed 5 yields 25 degrees; spinDirection 0 gives the same amount with
        // the sign reversed.
        Assert.Equal(25f, Z(up.gameObject), 2);
        Assert.Equal(-25f, Z(down.gameObject), 2);
        // A default SpikeBall reaches -12.5 (clockwise) in the same time, while Slower with
        // CounterClockwise reaches +6.
        Assert.Equal(-12.5f, Z(clockwise), 2);
        Assert.Equal(6f, Z(counter.gameObject), 2);
    }

    [Fact]
    public void PlatformSpikeFlipsTo180AfterItsOffsetThenBack()
    {
        GameObject spike = Make("Spike", 0, 0, typeof(PlatformSpike));
        spike.GetComponent<PlatformSpike>().offsetTimer = 0.5f;
        // With offsetTimer 0.5 the spike is still flat at 1.9 s and has begun turning by 2.1 s.
        Host.Run(1.9f);
        Assert.Equal(0f, Z(spike), 2);
        Host.Run(0.2f);
        Assert.NotEqual(0f, Z(spike), 2);
        Host.Run(1f);
        // Abs is used because a half turn can read as either +180 or -180 through Z.
        Assert.Equal(180f, Mathf.Abs(Z(spike)), 2);
        Host.Run(2f);
        Assert.Equal(0f, Z(spike), 2);
    }

    [Fact]
    public void SpikePillarSizesThrustsHoldsRetractsAndDropsItsColliderByThePlayer()
    {
        GameObject player = MakePlayer(0, -3);
        // Kinematic, so gravity leaves the player's position exactly where the test puts it.
        player.GetComponent<Rigidbody2D>().isKinematic = true;
        GameObject pillar = Make("Pillar", 0, 0, typeof(AudioSource), typeof(SpikePillar));
        GameObject repeat = Child(pillar, "Repeat", 0, 0.5f, typeof(SpriteRenderer), typeof(BoxCollider2D));
        GameObject bottom = Child(repeat, "Bottom", 0, 0);
        pillar.GetComponent<SpikePillar>().direction = SpikePillar.Direction.Up;
        // The gizmo pass sizes the pillar: a 1 by 5 sprite and collider, the collider offset down
        // by half the height (-2.5), the Bottom child at the far end (-5), and the pillar turned
        // 180 degrees for Direction.Up.
        pillar.SendMessage("OnDrawGizmos");
        Assert.Equal(new Vector2(1, 5), repeat.GetComponent<SpriteRenderer>().size);
        Assert.Equal(new Vector2(1, 5), repeat.GetComponent<BoxCollider2D>().size);
        Assert.Equal(new Vector2(0, -2.5f), repeat.GetComponent<BoxCollider2D>().offset);
        Assert.Equal(-5f, bottom.transform.localPosition.y);
        Assert.Equal(180f, pillar.transform.eulerAngles.z, 2);

        pillar.SendMessage("OnBecameVisible");
        Host.Step();
        // Before the player comes near, the spike collider is off.
        Assert.False(repeat.GetComponent<BoxCollider2D>().enabled);
        // Moving the player to the pillar's position starts the thrust.
        player.transform.position = Vector3.zero;
        Host.Run(1f);
        Assert.True(repeat.GetComponent<BoxCollider2D>().enabled);
        // One second later the spike is out, with its collider on and Repeat near local y 5, the
        // full length.
        Assert.InRange(repeat.transform.localPosition.y, 5f, 5.1f);
        Host.Run(1f);
        Assert.InRange(repeat.transform.localPosition.y, 0f, 0.5f);
        // After a second more it is back in; the sound has played once and the left rumble motor
        // is at full.
        Assert.Equal(1, pillar.GetComponent<AudioSource>().playCount);
        Assert.Equal(1f, XInputDotNetPure.GamePad.LeftMotor);
        Host.Run(0.2f);
        // The rumble has stopped 0.2 s later.
        Assert.Equal(0f, XInputDotNetPure.GamePad.LeftMotor);
    }

    [Fact]
    public void PinataSwingsAndCarriesAStandingPlayerAlongX()
    {
        GameObject player = MakePlayer(0, -4);
        GameObject pinata = Make("Pinata", 0, 0, typeof(BoxCollider2D), typeof(Pinata));
        GameObject core = Child(pinata, "Core", 0, -4);
        pinata.GetComponent<Pinata>().core = core;
        // One step runs first, so the swing's time base is set before the player is reported as
        // standing on it.
        Host.Step();
        Touch(pinata, player, "OnTriggerStay2D");
        Host.Run(1f);
        // Expected swing: 31 degrees times sin(0.9 t), with t taken 0.02 s behind Time.time.
        Assert.Equal(31 * Mathf.Sin(0.9f * (Time.time - 0.02f)), Z(pinata), 2);
        // While the stay message holds, the player's x follows the Core child, which hangs 4 below
        // the pivot and moves sideways as it swings.
        Assert.Equal(core.transform.position.x, player.transform.position.x, 3);
        Assert.NotEqual(0f, player.transform.position.x, 1);

        Touch(pinata, player, "OnTriggerExit2D");
        float x = player.transform.position.x;
        Host.Run(0.5f);
        // After OnTriggerExit2D the player is no longer moved, so x stays put.
        Assert.Equal(x, player.transform.position.x);
    }

    [Fact]
    public void StickDetectionCarriesWhatCollidesAndReleasesItToItsRoot()
    {
        GameObject player = MakePlayer();
        GameObject scenery = new GameObject("Scenery");
        GameObject platform = Make("Platform", 0, 0, typeof(StickDetection));
        GameObject holder = new GameObject("Holder");
        GameObject prefab = Child(holder, "Part", 0, 0);
        // A collider tagged Prefab makes its parent, the Holder, the object that gets carried, not
        // the tagged part itself.
        prefab.tag = "Prefab";
        GameObject box = new GameObject("Box");
        // Each Collision2D reports its GameObject as the one that hit the platform.
        foreach (GameObject g in new[] { player, prefab, box }) platform.SendMessage("OnCollisionEnter2D", new Collision2D(g));
        Assert.Same(platform.transform, player.transform.parent);
        Assert.Same(platform.transform, holder.transform.parent);
        Assert.Same(platform.transform, box.transform.parent);
        platform.transform.position = new Vector3(2, 0, 0);
        // The player is now a child, so moving the platform by 2 moves it by 2 too.
        Assert.Equal(2f, player.transform.position.x);

        foreach (GameObject g in new[] { player, prefab, box }) platform.SendMessage("OnCollisionExit2D", new Collision2D(g));
        // On exit each object returns to its own home: the player goes to the /Character root made
        // by MakePlayer, a Prefab holder to Scenery, and anything else to the scene root.
        Assert.Same(GameObject.Find("/Character").transform, player.transform.parent);
        Assert.Same(scenery.transform, holder.transform.parent);
        Assert.Null(box.transform.parent);
    }

    [Fact]
    public void LavaRisesPastX558UpTo41ElseSitsLow()
    {
        // Player x 600 is past the 558 mark in the test's name, so the lava rises.
        GameObject player = MakePlayer(600, 0);
        GameObject lava = Make("Lava", 0, 0, typeof(LavaRaise));
        Host.Run(0.2f);
        // It rises 0.2 in 0.2 s, so one unit per second.
        Assert.Equal(0.2f, lava.transform.position.y, 3);
        lava.transform.position = new Vector3(0, 40.99f, 0);
        Host.Run(0.04f);
        // From 40.99, a 0.04 s rise would pass 41, yet it stops at 41 exactly.
        Assert.Equal(41f, lava.transform.position.y);
        player.transform.position = Vector3.zero;
        Host.Step();
        // With the player back at x 0, a single step sets the lava straight to -5.5.
        Assert.Equal(-5.5f, lava.transform.position.y);
    }

    [Fact]
    public void InstaKillAndSauceKillThePlayer()
    {
        GameObject player = MakePlayer();
        GameObject spikes = Make("InstaKill", 0, 0, typeof(AudioSource), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(InstaKill));
        spikes.GetComponent<SpriteRenderer>().size = new Vector2(3, 2);
        // The gizmo pass copies the sprite's size (3 by 2) onto the collider.
        spikes.SendMessage("OnDrawGizmos");
        Assert.Equal(new Vector2(3, 2), spikes.GetComponent<BoxCollider2D>().size);
        Host.Step();
        // Alpha is 0.8 after the first step and 1 after a further 0.06 s.
        Assert.Equal(0.8f, spikes.GetComponent<SpriteRenderer>().color.a);
        Host.Run(0.06f);
        Assert.Equal(1f, spikes.GetComponent<SpriteRenderer>().color.a);
        spikes.SendMessage("OnCollisionEnter2D", new Collision2D(player));
        // A hit subtracts 99999999 from Health, so 3 becomes -99999996; the test checks the
        // subtraction, not a floor at zero.
        Assert.Equal(3 - 99999999, Config.Health);
        Assert.Equal(1, spikes.GetComponent<AudioSource>().playCount);

        Config.Health = 3;
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 4);
        Touch(Make("Sauce", 0, 0, typeof(Sauce)), player);
        // Sauce sets Health to 0 rather than subtracting, stops the player dead and drops
        // gravityScale to 0.1.
        Assert.Equal(0, Config.Health);
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(0.1f, player.GetComponent<Rigidbody2D>().gravityScale);
    }

    [Fact]
    public void OneWayWallCyclesFiveFramesAndTurnsToItsDirection()
    {
        GameObject wall = Make("Wall", 0, 0, typeof(SpriteRenderer), typeof(OneWayWall));
        OneWayWall w = wall.GetComponent<OneWayWall>();
        Sprite[] frames = { w.anim1 = new Sprite("1"), w.anim2 = new Sprite("2"), w.anim3 = new Sprite("3"), w.anim4 = new Sprite("4"), w.anim5 = new Sprite("5") };
        // Each frame is checked after one step; then 0.16 s is run before the next frame is
        // expected.
        foreach (Sprite frame in frames)
        {
            Host.Step();
            Assert.Same(frame, wall.GetComponent<SpriteRenderer>().sprite);
            Host.Run(0.16f);
        }
        Host.Step();
        // After the fifth frame the cycle wraps back to the first.
        Assert.Same(frames[0], wall.GetComponent<SpriteRenderer>().sprite);

        w.direction = OneWayWall.Direction.MoveToUp;
        wall.SendMessage("OnDrawGizmos");
        Assert.Equal(90f, wall.transform.eulerAngles.z, 2);
        // MoveToUp turns the wall 90 degrees and puts it on the Ground layer; MoveToLeft turns it
        // 180 and puts it back on layer 0.
        Assert.Equal(LayerMask.NameToLayer("Ground"), wall.layer);
        w.direction = OneWayWall.Direction.MoveToLeft;
        wall.SendMessage("OnDrawGizmos");
        Assert.Equal(180f, wall.transform.eulerAngles.z, 2);
        Assert.Equal(0, wall.layer);
    }

    [Fact]
    public void JengaFallsOnlyForARollingPlayer()
    {
        GameObject player = MakePlayer();
        GameObject stack = new GameObject("Stack");
        Rigidbody2D block = Child(stack, "Block", 0, 0, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        // The stack also holds a child with no Rigidbody2D; the touch must get past it without
        // failing.
        Child(stack, "Deco", 0, 1);
        block.constraints = RigidbodyConstraints2D.FreezeAll;
        GameObject jenga = Make("Jenga", 0, 0, typeof(BoxCollider2D), typeof(Jenga));
        jenga.GetComponent<Jenga>().source = stack;
        Touch(jenga, player);
        // A player who is not rolling leaves the block frozen.
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, block.constraints);
        Movement.isRolling = true;
        Touch(jenga, player);
        Assert.Equal(RigidbodyConstraints2D.None, block.constraints);
    }

    [Fact]
    public void BrickBreaksOnABurgerNadeAndThrowsItsPieces()
    {
        GameObject brick = Make("Brick", 0, 0, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioSource), typeof(Brick));
        GameObject explosion = Child(brick, "Explosion", 0, 0);
        Rigidbody2D[] pieces = { Child(explosion, "P", 0, 0, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>(), Child(explosion, "P", 0, 0, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>() };
        explosion.SetActive(false);
        brick.GetComponent<Brick>().explosion = explosion;
        // An untagged CircleCollider2D does nothing; only the BurgerNade tag breaks the brick.
        Touch(brick, Make("Nade", 0, 0, typeof(CircleCollider2D)));
        Assert.False(explosion.activeSelf);

        Touch(brick, new GameObject("Nade", typeof(CircleCollider2D)) { tag = "BurgerNade" });
        Assert.True(explosion.activeSelf);
        Assert.False(brick.GetComponent<BoxCollider2D>().enabled);
        Assert.False(brick.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, brick.GetComponent<AudioSource>().playCount);
        // The pieces are thrown with different velocities, each with x kept inside plus or minus
        // 21.
        Assert.NotEqual(pieces[0].velocity, pieces[1].velocity);
        foreach (Rigidbody2D p in pieces) Assert.InRange(p.velocity.x, -21f, 21f);
    }

    [Fact]
    public void ExplodingHouseLandsFlashesExplodesAndGoes()
    {
        // The house starts at y 5, in the air.
        GameObject house = Make("House", 0, 5, typeof(SpriteRenderer), typeof(ExplodingHouse));
        GameObject explosion = Child(house, "Explosion", 0, 0, typeof(SpriteRenderer), typeof(CircleCollider2D));
        explosion.SetActive(false);
        ExplodingHouse h = house.GetComponent<ExplodingHouse>();
        h.Explosion = explosion;
        h.poff = house.AddComponent<AudioSource>();
        h.explode = house.AddComponent<AudioSource>();
        // Ten empty sprite slots: the sequence only needs the array length here, not real sprites.
        h.anim = new Sprite[10];
        Host.Step();
        // The first step sets a light rumble (0.06) and tints the house, with green at 0.8.
        Assert.Equal(0.06f, XInputDotNetPure.GamePad.LeftMotor);
        Assert.Equal(0.8f, house.GetComponent<SpriteRenderer>().color.g);
        Host.Run(1.5f);
        // By 1.5 s the landing sound has played once and the rumble is off.
        Assert.Equal(1, h.poff.playCount);
        Assert.Equal(0f, XInputDotNetPure.GamePad.LeftMotor);

        while (!explosion.activeSelf) Host.Step();
        // The explosion comes between 10 and 10.6 s of test time, with a 0.4 rumble and one
        // explode sound.
        Assert.InRange(Time.time, 10f, 10.6f);
        Assert.Equal(1, h.explode.playCount);
        Assert.Equal(0.4f, XInputDotNetPure.GamePad.LeftMotor);
        Host.Run(0.36f);
        // 0.36 s after the explosion the house sprite is hidden and the blast collider is live;
        // 0.2 s later the collider is off.
        Assert.False(house.GetComponent<SpriteRenderer>().enabled);
        Assert.True(explosion.GetComponent<CircleCollider2D>().enabled);
        Host.Run(0.2f);
        Assert.False(explosion.GetComponent<CircleCollider2D>().enabled);
        Host.Run(0.4f);
        // The house is moved far off to x 99999 before it is destroyed; a destroyed object
        // compares as false.
        Assert.Equal(99999f, house.transform.position.x);
        Host.Run(2f);
        Assert.False(house);
    }

    [Fact]
    public void GravityFlipTurnsAndFlipsTheGravityBothWays()
    {
        GameObject player = MakePlayer();
        GameObject orb = Make("GravityFlip", 0, 0, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(AudioSource), typeof(GravityFlip));
        GravityFlip flip = orb.GetComponent<GravityFlip>();
        flip.ball = Child(orb, "Ball", 0, 0, typeof(SpriteRenderer));
        flip.arrow = Child(orb, "Arrow", 0, 0, typeof(SpriteRenderer));
        flip.anim = Child(orb, "Anim", 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        flip.audiosource = orb.GetComponent<AudioSource>();
        flip.normalGravityAnimation = new RuntimeAnimatorController("normal");
        flip.flippedGravityAnimation = new RuntimeAnimatorController("flipped");
        flip.anim_1 = new Sprite("1");
        Host.Step();
        // One step turns the ball to -50 and the arrow to 2 degrees.
        Assert.Equal(-50f, Z(flip.ball), 2);
        Assert.Equal(2f, Z(flip.arrow), 2);

        Touch(orb, player);
        // The first touch flips gravity: the antiGravity flag is set, gravityScale becomes -1, the
        // flipped animator is set and the orb shows anim_1.
        Assert.True(Config.antiGravity);
        Assert.Equal(-1f, player.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Same(flip.flippedGravityAnimation, player.GetComponent<Animator>().runtimeAnimatorController);
        Assert.Same(flip.anim_1, flip.anim.sprite);
        // The orb then hides its ball and turns off its collider; both are back by 1.4 s, so the
        // next touch can flip again.
        Assert.False(orb.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(0f, flip.ball.GetComponent<SpriteRenderer>().color.a);
        Host.Run(1.4f);
        Assert.True(orb.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(1f, flip.ball.GetComponent<SpriteRenderer>().color.a);

        Touch(orb, player);
        Assert.False(Config.antiGravity);
        Assert.Equal(1f, player.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Same(flip.normalGravityAnimation, player.GetComponent<Animator>().runtimeAnimatorController);
        // The second touch restores normal gravity; the sound has played once for each flip.
        Assert.Equal(2, flip.audiosource.playCount);
    }

    [Fact]
    public void SwitchIgnoresAntiGravityAndDefaultOffShowsTheInverse()
    {
        GameObject player = MakePlayer();
        GameObject sw = Make("Switch", 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Switch));
        Switch s = sw.GetComponent<Switch>();
        s.localSwitchState = Switch.SwitchState.DefaultOFF;
        s.switch_state_on = new Sprite("on");
        s.switch_state_off = new Sprite("off");
        Host.Step();
        // DefaultOFF shows the inverse of the shared state: with SwitchState false, the on sprite
        // is shown.
        Assert.Same(s.switch_state_on, sw.GetComponent<SpriteRenderer>().sprite);
        Config.antiGravity = true;
        Touch(sw, player);
        // While antiGravity is set, a touch leaves SwitchState false.
        Assert.False(Config.SwitchState);
        Config.SwitchState = true;
        Host.Step();
        // The sprite follows Config.SwitchState on the next step, whatever set it.
        Assert.Same(s.switch_state_off, sw.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void DoorTwoOpensOnlyOnTheSixthKey()
    {
        GameObject player = MakePlayer();
        GameObject door = Make("Door", 5, 1);
        KeyDoor keyDoor = Make("KeyDoor", 0, 0, typeof(AudioSource), typeof(KeyDoor)).GetComponent<KeyDoor>();
        keyDoor.door = door;
        // Door 2 takes six keys, per the test's name.
        keyDoor.KeyDoorID = 2;
        keyDoor.doorSlideSfx = keyDoor.GetComponent<AudioSource>();
        Host.Step();
        for (int i = 0; i < 6; i++)
        {
            // The door stays at y 1 before each key is taken, which includes the sixth.
            Assert.Equal(1f, door.transform.position.y);
            GameObject key = Make("Key", i, 0, typeof(AudioSource), typeof(BoxCollider2D), typeof(KeyDoorSwitch));
            key.GetComponent<KeyDoorSwitch>().keyDoorSfx = key.GetComponent<AudioSource>();
            Touch(key, player);
            Host.Run(0.1f);
        }
        Host.Run(6f);
        // After the sixth key the door slides up 4 units, to y 5, and the slide sound has played
        // twice.
        Assert.Equal(5f, door.transform.position.y, 1);
        Assert.Equal(2, keyDoor.doorSlideSfx.playCount);
    }

    [Fact]
    public void DoorTeleportTakesTheGroundedPlayerThroughBothWaysButNotRolling()
    {
        GameObject player = MakePlayer(-4.5f, 0);
        // Kinematic, so the player's x changes only when the teleport moves it.
        player.GetComponent<Rigidbody2D>().isKinematic = true;
        GameObject pair = Make("Doors", 0, 0, typeof(BoxCollider2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(DoorTeleport));
        DoorTeleport d = pair.GetComponent<DoorTeleport>();
        d.doorSource = Child(pair, "In", -5, 0, typeof(SpriteRenderer));
        d.doorDestination = Child(pair, "Out", 5, 0, typeof(SpriteRenderer));
        d.audioDoor = pair.GetComponent<AudioSource>();
        d.door_0 = new Sprite("shut");
        pair.SendMessage("OnDrawGizmos");
        // The gizmo pass sets the two trigger offsets to the door children's local positions, -5
        // and +5.
        Assert.Equal(new Vector2(-5, 0), pair.GetComponents<BoxCollider2D>()[0].offset);
        Assert.Equal(new Vector2(5, 0), pair.GetComponents<BoxCollider2D>()[1].offset);
        // inAnimation, the grounded flag and the Up axis are set by hand: the teleport needs a
        // grounded player pressing up with no other teleport running.
        DoorTeleport.inAnimation = false;
        GroundCheck.isGrounded = true;
        Host.SetAxis("Vertical", 1);
        Host.Step();

        Movement.isRolling = true;
        Touch(pair, player, "OnTriggerStay2D");
        // A rolling player is not taken; no animation starts.
        Assert.False(DoorTeleport.inAnimation);
        Movement.isRolling = false;
        Touch(pair, player, "OnTriggerStay2D");
        // A walking player loses control at once, is at the source door (x -5) after 1 s, and is
        // at the destination (x 5) 3 s later with control and pausing back.
        Assert.False(Movement.haveControl);
        Host.Run(1f);
        Assert.Equal(-5f, player.transform.position.x, 1);
        Host.Run(3f);
        Assert.Equal(5f, player.transform.position.x);
        Assert.True(Movement.haveControl && Config.canPause);
        // Afterwards the destination door shows the shut sprite.
        Assert.Same(d.door_0, d.doorDestination.GetComponent<SpriteRenderer>().sprite);

        // Touching again from the far side takes the player back to -5, and the animation flag
        // clears.
        Touch(pair, player, "OnTriggerStay2D");
        Host.Run(3f);
        Assert.Equal(-5f, player.transform.position.x);
        Assert.False(DoorTeleport.inAnimation);
    }

    [Fact]
    public void BackgroundSwapperCrossFadesInTurn()
    {
        GameObject a = Make("A", 0, 0, typeof(MeshRenderer)), b = Make("B", 0, 0, typeof(MeshRenderer));
        BackgroundSwapper swapper = Make("Swapper", 0, 0, typeof(BackgroundSwapper)).GetComponent<BackgroundSwapper>();
        swapper.backgrounds = new[] { a, b };
        swapper.transitionSpeed = 1;
        swapper.waitTime = 1;
        Host.Run(0.5f);
        // With speed 1, half a second in, B is at 0.5 and the two alphas add up to 1, so A fades
        // out as B fades in.
        Assert.Equal(0.5f, Alpha(b), 1);
        Assert.Equal(1f, Alpha(a) + Alpha(b), 3);
        Host.Run(1f);
        // At 1.5 s the fade is done; A is at 0 and B at 1.
        Assert.Equal(0f, Alpha(a));
        Assert.Equal(1f, Alpha(b));
        Host.Run(1f);
        // After waitTime 1 the fade goes back the other way, so at 2.5 s A is again near 0.5.
        Assert.Equal(0.5f, Alpha(a), 1);
    }

    [Fact]
    public void AirLockAnimShowsEachFrameForTwoFixedStepsThenGoes()
    {
        GameObject airlock = Make("AirLock", 0, 0, typeof(SpriteRenderer), typeof(AirLockAnim));
        Sprite[] frames = airlock.GetComponent<AirLockAnim>().frames = new[] { new Sprite("1"), new Sprite("2"), new Sprite("3") };
        Host.Step();
        // The first step shows frame one and the second step frame two.
        Assert.Same(frames[0], airlock.GetComponent<SpriteRenderer>().sprite);
        Host.Step();
        Assert.Same(frames[1], airlock.GetComponent<SpriteRenderer>().sprite);
        Host.Run(0.06f);
        // The object still exists after a further 0.06 s and is destroyed on the next step.
        Assert.True(airlock);
        Host.Step();
        Assert.False(airlock);
    }

    [Fact]
    public void WallAndGroundChecksFollowTheGroundLayer()
    {
        GameObject player = MakePlayer();
        GameObject ground = Make("Ground", 0, 0, typeof(BoxCollider2D));
        ground.layer = LayerMask.NameToLayer("Ground");
        GameObject special = Make("Special", 0, 0, typeof(BoxCollider2D));
        special.layer = LayerMask.NameToLayer("GroundSpecial");
        GameObject wall = Make("WallCheck", 0, 0, typeof(WallCheck));
        wall.GetComponent<WallCheck>().animator = player.GetComponent<Animator>();
        Touch(wall, player, "OnTriggerStay2D");
        // The player's own collider does not count as a wall; only a Ground-layer collider sets
        // idle, and leaving it clears idle.
        Assert.False(player.GetComponent<Animator>().GetBool("idle"));
        Touch(wall, ground, "OnTriggerStay2D");
        Assert.True(player.GetComponent<Animator>().GetBool("idle"));
        Touch(wall, ground, "OnTriggerExit2D");
        Assert.False(player.GetComponent<Animator>().GetBool("idle"));

        GameObject feet = Make("GroundCheck", 0, 0, typeof(GroundCheck));
        Movement.alreadyJumpedOnce = AirDash.available = true;
        Touch(feet, special, "OnTriggerStay2D");
        // GroundSpecial counts as ground as well; landing also clears the used jump and the air
        // dash.
        Assert.True(GroundCheck.isGrounded && Movement.canJump);
        Assert.False(Movement.alreadyJumpedOnce || AirDash.available);
        Movement.isRolling = true;
        Touch(feet, ground, "OnTriggerExit2D");
        // Leaving the ground while rolling keeps the player grounded and able to jump.
        Assert.True(GroundCheck.isGrounded && Movement.canJump);
        Movement.isRolling = false;
        Touch(feet, ground, "OnTriggerExit2D");
        // Leaving while not rolling clears both.
        Assert.False(GroundCheck.isGrounded || Movement.canJump);
    }

    [Fact]
    public void WallCheckActionKillsTheSourceOnceItStopsOnGround()
    {
        GameObject ground = Make("Ground", 0, 0, typeof(BoxCollider2D));
        ground.layer = LayerMask.NameToLayer("Ground");
        GameObject source = Make("Enemy", 0, 0, typeof(Rigidbody2D), typeof(Animator));
        // Kinematic, so the velocity set here stays until the test changes it.
        source.GetComponent<Rigidbody2D>().isKinematic = true;
        source.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 1);
        GameObject sensor = Child(source, "Sensor", 0, 0, typeof(BoxCollider2D), typeof(AudioSource), typeof(WallCheckAction));
        WallCheckAction action = sensor.GetComponent<WallCheckAction>();
        action.source = source;
        action.triggerBox = sensor.GetComponent<BoxCollider2D>();
        action.audiosource = sensor.GetComponent<AudioSource>();
        action.dead = new AudioClip("dead");
        Touch(sensor, ground, "OnTriggerStay2D");
        // While the source is still moving, touching ground does not kill it.
        Assert.False(action.isDead);

        source.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Touch(sensor, ground, "OnTriggerStay2D");
        // Once it stands still on ground, the dead clip is set and played once, the animator's
        // dead flag is set and the trigger is disabled.
        Assert.Same(action.dead, action.audiosource.clip);
        Assert.Equal(1, action.audiosource.playCount);
        Assert.True(source.GetComponent<Animator>().GetBool("dead"));
        Assert.False(action.triggerBox.enabled);
        Host.Run(1.02f);
        // About a second later the source object is destroyed.
        Assert.False(source);
    }

    [Fact]
    public void StringInListTakesItsParamsOrAStaticMethodAndLogsAMissingOne()
    {
        Assert.Equal(new[] { "x", "y" }, new StringInList("x", "y").List);
        // Given a type and a method name, the list is that method's return value.
        Assert.Equal(Names(), new StringInList(typeof(StagePropsTests), nameof(Names)).List);
        Assert.Null(new StringInList(typeof(StagePropsTests), "Nothing").List);
        // A missing method leaves List null and writes one error log naming the method and the
        // type.
        Assert.Equal("Error: NO SUCH METHOD Nothing FOR StagePropsTests", Assert.Single(Host.Log));
    }

    [Fact]
    public void BurgerExplosionHurtsThePlayerAndBreaksTheSpecialLevelLock()
    {
        GameObject player = MakePlayer();
        GameObject blast = Make("Blast", 0, 0, typeof(CircleCollider2D), typeof(BurgerExplosion));
        Config.fnc_GetDamaged = true;
        Touch(blast, player);
        // While fnc_GetDamaged is set, the blast marks no damage, and Health is still 3 after the
        // step.
        Assert.False(Config.GetDamaged);
        Host.Step();
        Assert.Equal(3, Config.Health);
        Config.fnc_GetDamaged = false;
        Touch(blast, player);
        Assert.True(Config.GetDamaged);
        Host.Step();
        // With it clear, the touch sets GetDamaged; the next step takes one health, 3 to 2, and
        // clears the flag.
        Assert.Equal(2, Config.Health);
        Assert.False(Config.GetDamaged);

        GameObject scenery = new GameObject("Scenery");
        // The lock is found through its name, SpecialLevelLock, under Scenery; its Break child
        // holds the shards.
        GameObject lockObject = Child(scenery, "SpecialLevelLock", 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D));
        GameObject shards = Child(lockObject, "Break", 0, 0, typeof(PolygonCollider2D));
        shards.SetActive(false);
        Touch(blast, lockObject);
        Assert.True(shards.activeSelf);
        // The blast shows the shards and hides the lock's sprite and collider.
        Assert.False(lockObject.GetComponent<SpriteRenderer>().enabled);
        Assert.False(lockObject.GetComponent<BoxCollider2D>().enabled);
        Host.Run(0.12f);
        // 0.12 s later the shard collider is turned off.
        Assert.False(shards.GetComponent<PolygonCollider2D>().enabled);
    }
}
