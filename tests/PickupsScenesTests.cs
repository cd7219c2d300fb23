/*
 * Tests pickups, the spaceship and its bullet, top-down movement and the scene-changing objects
 * (TriggerEnds, Unlock, BonusStagePortal, CraneBall), mostly through Touch, button and axis input
 * from the host, and PlayerPrefs. Results are read from statics such as Config.Health,
 * Movement.haveControl, AirDash.available and GamePad.LeftMotor, from saved prefs and from the
 * active scene's name. Child hangs objects at a given path, since several components find their
 * partners by name.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using XInputDotNetPure;
using Xunit;

public class PickupsScenesTests : StageTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this resets the static flags each test relies
    /// on before it runs.
    /// </summary>
    public PickupsScenesTests()
    {
        Burger.canReuse = true; Spaceship.onSpaceship = BonusStagePortal.toBonusStageBool = CraneBall.fnc_UpdateBall = false;
        MovementTopDown.haveControl = true;
    }

    /// <summary>
    /// worldPositionStays is false, so the child keeps a zero local position and sits at its
    /// parent's position.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject g = new GameObject(name, components);
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    /// <summary>
    /// The name stays empty until a scene has been loaded, as the checks for "" rely on.
    /// </summary>
    static string Scene() => SceneManager.GetActiveScene().name;

    [Fact]
    public void PacaneBobsAndHealsOnceAfterItsRumbleThenGoes()
    {
        GameObject player = MakePlayer();
        GameObject spawn = Make("Spawn", 0, 0);
        spawn.SetActive(false);
        Pacane p = Make("Pacane", 2, 0, typeof(SpriteRenderer), typeof(AudioSource), typeof(Pacane)).GetComponent<Pacane>();
        p.Spawn = spawn;
        p.audioPacane = p.GetComponent<AudioSource>();
        Host.Run(0.5f);
        // The pickup bobs above its start height while no one has touched it.
        Assert.True(p.transform.position.y > 0.05f);

        Touch(p.gameObject, player);
        Touch(p.gameObject, player);
        Assert.True(spawn.activeSelf);
        // Two touches heal only once: the spawn shows, the sound plays once and the left motor
        // rumbles at 0.25.
        Assert.Equal(1, p.audioPacane.playCount);
        Assert.Equal(0.25f, GamePad.LeftMotor);
        Host.Run(0.12f);
        Assert.Equal(4, Config.Health);
        Assert.True(Config.fnc_UpdateHealth);
        // After the 0.12 s rumble the health is 4, the health display is flagged for update and
        // the motor is off.
        Assert.Equal(0f, GamePad.LeftMotor);
        Host.Run(1f);
        Assert.False(p);
    }

    [Fact]
    public void NesquikRefillsTheAirDashHidesAndIsBackAfter2_6Seconds()
    {
        GameObject player = MakePlayer();
        GameObject spawn = Make("Spawn", 0, 0);
        spawn.SetActive(false);
        Nesquik n = Make("Nesquik", 0, 0, typeof(SpriteRenderer), typeof(AudioSource), typeof(Nesquik)).GetComponent<Nesquik>();
        n.Spawn = spawn;
        n.audioPacane = n.GetComponent<AudioSource>();
        Host.Step();

        // Nesquik reacts to OnTriggerStay2D, not to an enter.
        Touch(n.gameObject, player, "OnTriggerStay2D");
        Assert.True(AirDash.available);
        Assert.True(spawn.activeSelf);
        Assert.Equal(0f, n.GetComponent<SpriteRenderer>().color.a);
        AirDash.available = false;
        Host.Run(2.5f);
        Touch(n.gameObject, player, "OnTriggerStay2D");
        // While hidden, a touch does not refill the air dash.
        Assert.False(AirDash.available);
        Host.Run(0.12f);
        Assert.Equal(1f, n.GetComponent<SpriteRenderer>().color.a);
        // By 2.62 s it is fully visible again with the spawn effect off, and works again on the
        // next touch.
        Assert.False(spawn.activeSelf);
        Touch(n.gameObject, player, "OnTriggerStay2D");
        Assert.True(AirDash.available);
    }

    [Fact]
    public void SpaceshipWeaponUnlockerAnimatesAndUnlocksOnTouch()
    {
        GameObject player = MakePlayer();
        GameObject u = Make("Unlocker", 3, 1, typeof(SpriteRenderer), typeof(AudioSource), typeof(SpaceshipWeaponUnlocker));
        u.GetComponent<SpaceshipWeaponUnlocker>().anim = new[] { new Sprite("a"), new Sprite("b") };
        Host.Step();
        Assert.Equal("a", u.GetComponent<SpriteRenderer>().sprite.name);
        Host.Run(0.1f);
        Assert.Equal("b", u.GetComponent<SpriteRenderer>().sprite.name);

        Touch(u, player);
        Assert.True(Config.SpaceshipWeaponActivated);
        Assert.Equal(1, u.GetComponent<AudioSource>().playCount);
        // The unlocker is moved far off to (-5000, -5000) rather than destroyed.
        Assert.Equal(new Vector3(-5000, -5000, 0), u.transform.position);
    }

    [Fact]
    public void BurgerOneAtATimeThrownByFacingBlastsWithALightFlashThenGoes()
    {
        GameObject prefab = Host.Prefab("Burger");
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<BoxCollider2D>();
        prefab.AddComponent<Rigidbody2D>();
        Burger b = prefab.AddComponent<Burger>();
        b.audiosource = prefab.AddComponent<AudioSource>();
        b.Explosion = Child(prefab, "Explosion", typeof(Light2D), typeof(CircleCollider2D));
        b.Explosion.GetComponent<Light2D>().intensity = 0;
        b.Explosion.SetActive(false);
        Movement.facingDirection = -1;

        GameObject first = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity), second = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        Host.Step();
        // While a burger is out, a second one is destroyed at once.
        Assert.False(second);
        // A facing of -1 throws it at -6.7 along x.
        Assert.Equal(-6.7f, first.GetComponent<Rigidbody2D>().velocity.x, 3);
        Light2D light = first.transform.GetChild(0).GetComponent<Light2D>();
        float max = 0;
        // Over 130 ticks the light peaks at 1.5 and falls back to 0.
        for (int i = 0; i < 130; i++) { Host.Step(); max = Mathf.Max(max, light.intensity); }
        Assert.Equal(1.5f, max, 3);
        Assert.Equal(0f, light.intensity);
        Assert.True(first.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(first.GetComponent<SpriteRenderer>().enabled);
        Assert.False(first.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(0f, GamePad.LeftMotor);
        // After the blast the burger is hidden, its explosion collider is off, the rumble has
        // stopped and a new burger may be thrown; the object goes within 0.4 s.
        Assert.True(Burger.canReuse);
        Host.Run(0.4f);
        Assert.False(first);
    }

    [Fact]
    public void SpaceshipBoardsFliesFiresOnceUnlockedLeavesAndBlanksWhenThePilotDies()
    {
        GameObject player = MakePlayer(-2, 0);
        player.GetComponent<Rigidbody2D>().isKinematic = true;
        GameObject bullet = Host.Prefab("Bullet");
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<SpaceshipBullet>().audioDoom = bullet.AddComponent<AudioSource>();
        GameObject ship = Make("Spaceship", 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Spaceship));
        ship.GetComponent<Spaceship>().projectile_bullet = bullet;
        // The first two parts start active and the third inactive; the third is the one checked on
        // the pilot's death.
        for (int i = 0; i < 3; i++) Child(ship, "Part" + i, typeof(SpriteRenderer)).SetActive(i < 2);
        Host.Step();

        Touch(ship, player);
        Assert.False(Movement.haveControl);
        Host.Run(1.2f);
        // Boarding takes control away for at most 1.2 s, then returns it with the player parented
        // to the ship.
        Assert.True(Spaceship.onSpaceship && Movement.haveControl);
        Assert.Same(ship.transform, player.transform.parent);
        Host.SetAxis("Horizontal", 1);
        Host.PressButton("X");
        Host.Step();
        // Before the weapon is unlocked, pressing X fires nothing.
        Assert.Null(Object.FindObjectOfType<SpaceshipBullet>());
        Host.Run(1f);
        Assert.Equal(4.2f, ship.transform.position.x, 2);
        // One second of full right input moves the ship to 4.2, with the player riding 0.75 above
        // it.
        Assert.Equal(ship.transform.position.y + 0.75f, player.transform.position.y, 3);
        Assert.True(ship.GetComponent<SpriteRenderer>().flipX);
        Config.SpaceshipWeaponActivated = true;
        Host.PressButton("Y");
        Host.Step();
        // Once the weapon is unlocked, pressing Y spawns a bullet about 1.6 ahead of the ship.
        Assert.Equal(ship.transform.position.x + 1.6f, Object.FindObjectOfType<SpaceshipBullet>().transform.position.x, 1);

        Touch(ship, player, "OnTriggerExit2D");
        Host.Step();
        Assert.False(Spaceship.onSpaceship);
        Assert.Equal("Character", player.transform.parent.name);
        // Getting off puts the player back under /Character and removes the ship's Rigidbody2D.
        Assert.Null(ship.GetComponent<Rigidbody2D>());

        Touch(ship, player);
        Host.Run(0.2f);
        Config.Health = 0;
        Host.Step();
        Assert.Null(ship.GetComponent<SpriteRenderer>().sprite ?? player.GetComponent<SpriteRenderer>().sprite);
        // When the pilot dies on board, the ship and player sprites are blanked and the third part
        // shows.
        Assert.True(ship.transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void SpaceshipBulletFliesAlongTheFacingAnimatesAndEndsOnGroundOrBrick()
    {
        SpaceshipBullet Shoot(float facing)
        {
            // The facing is set before each bullet is made so that each one reads its own
            // direction.
            Movement.facingDirection = facing;
            GameObject g = Make("Bullet", 0, 0, typeof(SpriteRenderer), typeof(AudioSource), typeof(SpaceshipBullet));
            g.AddComponent<Rigidbody2D>().gravityScale = 0;
            SpaceshipBullet s = g.GetComponent<SpaceshipBullet>();
            s.audioDoom = g.GetComponent<AudioSource>();
            s.frame1 = new Sprite("1");
            s.frame2 = new Sprite("2");
            Host.Step();
            return s;
        }
        SpaceshipBullet left = Shoot(-1), right = Shoot(1), onGround = Shoot(1), onBrick = Shoot(1);
        Assert.Equal("1", onBrick.GetComponent<SpriteRenderer>().sprite.name);
        Host.Run(0.06f);
        Assert.Equal("2", onBrick.GetComponent<SpriteRenderer>().sprite.name);
        // The frames swap within 0.06 s, and each bullet travels along its own facing.
        Assert.True(left.transform.position.x < 0 && right.transform.position.x > 0);

        GameObject ground = Make("Ground", 0, 0, typeof(BoxCollider2D));
        ground.layer = LayerMask.NameToLayer("Ground");
        GameObject brick = Make("Brick", 0, 0, typeof(BoxCollider2D));
        brick.tag = "Brick";
        Touch(onGround.gameObject, ground, "OnTriggerStay2D");
        Touch(onBrick.gameObject, brick, "OnTriggerStay2D");
        Touch(right.gameObject, Make("Other", 0, 0, typeof(BoxCollider2D)), "OnTriggerStay2D");
        Host.Step();
        // Ground-layer and Brick-tagged colliders end a bullet; any other collider does not.
        Assert.False(onGround || onBrick);
        Assert.True(right);
        Host.Run(0.7f);
        // Bullets that hit nothing are gone within 0.7 s.
        Assert.False(left || right);
    }

    [Fact]
    public void MovementTopDownGivesNormalizedSpeedAndFacingAndStopsWithoutControl()
    {
        GameObject hero = Make("Hero", 0, 0, typeof(SpriteRenderer), typeof(Animator), typeof(MovementTopDown));
        Rigidbody2D rb = hero.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0;
        Host.SetAxis("Horizontal", 1);
        Host.SetAxis("Vertical", 1);
        Host.Step();
        Host.Step();
        // Diagonal input is normalized to a speed of 5, not 5 times √2.
        Assert.Equal(5f, rb.velocity.magnitude, 3);
        Assert.True(hero.GetComponent<Animator>().GetBool("isRunning"));
        Host.SetAxis("Horizontal", -0.3f);
        Host.SetAxis("Vertical", 0);
        Host.Step();
        // Even a -0.3 input gives the full speed of 5 to the left and flips the sprite.
        Assert.Equal(-5f, rb.velocity.x, 3);
        Assert.True(MovementTopDown.facingDirection == -1 && hero.GetComponent<SpriteRenderer>().flipX);

        MovementTopDown.haveControl = false;
        Host.Step();
        Host.Step();
        // Without control the drag goes to 9999, which stops the body within two steps.
        Assert.Equal(9999f, rb.drag);
        Assert.True(rb.velocity.magnitude < 0.1f);
    }

    [Fact]
    public void TriggerEndsSavesTheEndAndGoesToUnlockOrToTheFinalStage()
    {
        // Both values of the unlock flag are tried, so both scene targets are checked.
        foreach (int unlocked in new[] { 0, 1 })
        {
            PlayerPrefs.SetInt("global_finalDestination_unlocked", unlocked);
            GameObject player = MakePlayer();
            GameObject ends = Make("Ends", 0, 0, typeof(BoxCollider2D), typeof(TriggerEnds));
            Host.Step();
            Touch(ends, player);
            Host.Step();
            Assert.Equal(6, PlayerPrefs.GetInt("adventure_progress"));
            Assert.Equal(1, PlayerPrefs.GetInt("boss5_completed"));
            // The end saves progress 6 and the fifth boss as done, then loads the unlock scene
            // only if the final stage was not yet unlocked.
            Assert.Equal(unlocked == 0 ? "Scenes/UnlockScene" : "Scenes/Adventure/FinalDestination", Scene());
        }
    }

    [Fact]
    public void UnlockOpensItsModeSlidesThePopupInAndTakesButtonsOnlyAfterIt()
    {
        foreach (int progress in new[] { 4, 6 })
        {
            // Each round starts from a reset host.
            Host.Reset();
            PlayerPrefs.SetInt("adventure_progress", progress);
            Unlock u = Make("Unlock", 0, 0, typeof(Unlock)).GetComponent<Unlock>();
            u.pop_btt = Make("BreakTheTarget", 0, 0, typeof(RectTransform));
            u.pop_fd = Make("FinalDestination", 0, 0, typeof(RectTransform));
            RectTransform pop = (progress == 4 ? u.pop_btt : u.pop_fd).GetComponent<RectTransform>();
            Host.Step();
            Assert.Equal(1, PlayerPrefs.GetInt(progress == 4 ? "global_breakTheTarget_unlocked" : "global_finalDestination_unlocked"));
            // The popup starts off-screen (x beyond 1000) and reaches 0 within 0.5 s.
            Assert.True(pop.anchoredPosition.x > 1000);
            Host.Run(0.5f);
            Assert.Equal(0f, pop.anchoredPosition.x);
            Host.PressButton("Submit");
            Host.Step();
            // A Submit just as the popup arrives loads nothing; the Cancel or X press 0.5 s later
            // does.
            Assert.Equal("", Scene());
            Host.Run(0.5f);
            Host.PressButton(progress == 4 ? "Cancel" : "X");
            Host.Step();
            Assert.Equal(progress == 4 ? "Scenes/Adventure/World Map" : "Scenes/TitleScreen", Scene());
        }
        // After both rounds the fifth boss is recorded as done.
        Assert.Equal(1, PlayerPrefs.GetInt("boss5_completed"));

        Host.Reset();
        PlayerPrefs.SetInt("adventure_progress", 5);
        Make("Unlock", 0, 0, typeof(Unlock));
        Host.Step();
        // With progress 5, nothing is unlocked and the world map loads straight away.
        Assert.Equal("Scenes/Adventure/World Map", Scene());
        Assert.Equal(0, PlayerPrefs.GetInt("global_breakTheTarget_unlocked") + PlayerPrefs.GetInt("global_finalDestination_unlocked"));
    }

    [Fact]
    public void BonusStagePortalFadesZoomsAndLoadsItsStageOnce()
    {
        GameObject player = MakePlayer();
        GameObject camera = Child(player.transform.parent.gameObject, "Main Camera");
        PixelPerfectCamera ppu = Child(camera, "Component", typeof(PixelPerfectCamera)).GetComponent<PixelPerfectCamera>();
        GameObject fade = Child(Make("Globals", 0, 0), "TransitionTo", typeof(SpriteRenderer));
        fade.GetComponent<SpriteRenderer>().color = Color.clear;
        GameObject music = Make("GameMusic", 0, 0);
        music.tag = "GameMusic";
        GameObject portal = Make("Portal", 5, 0, typeof(AudioSource), typeof(BoxCollider2D), typeof(BonusStagePortal));
        portal.GetComponent<BonusStagePortal>().BonusStageID = 2;
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
        Config.Health = 1;
        Host.Step();

        Touch(portal, player);
        Touch(portal, player);
        // Two touches act once: health goes from 1 to 3 and the sound plays once.
        Assert.Equal(3, Config.Health);
        Assert.True(player.GetComponent<Rigidbody2D>().isKinematic && !Movement.haveControl);
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
        // The player is frozen in place, and the camera is moved under the fade overlay.
        Assert.Same(fade.transform, camera.transform.parent);
        Assert.Equal(1, portal.GetComponent<AudioSource>().playCount);
        Host.Run(1.3f);
        Assert.True(fade.GetComponent<SpriteRenderer>().color.a < 1);
        // At 1.3 s the fade is still partial, the pixel density has been zoomed to 166 and no
        // scene has loaded yet.
        Assert.Equal(166, ppu.assetsPPU);
        Assert.Equal("", Scene());
        Host.Run(0.1f);
        Assert.False(music);
        // By 1.4 s the music object is gone and the stage picked by BonusStageID 2 is loaded.
        Assert.Equal("Scenes/Adventure/StageBonus2", Scene());
    }

    [Fact]
    public void CraneBallRestoresSavesUnlessTheClawHoldsItAndRerolls()
    {
        PlayerPrefs.SetFloat("ball3_x", 2);
        PlayerPrefs.SetFloat("ball3_y", 5);
        PlayerPrefs.SetFloat("ball3_z", 30);
        PlayerPrefs.SetInt("ball3_trophy", 7);
        CraneBall ball = Make("Ball", 0, 0, typeof(SpriteRenderer), typeof(CraneBall)).GetComponent<CraneBall>();
        ball.ballNumber = 3;
        // The sprites are named t1 to t21 so the trophy shown can be matched to its number.
        for (int i = 1; i <= 21; i++) typeof(CraneBall).GetField("trophyChoice" + i).SetValue(ball, new Sprite("t" + i));
        SpriteRenderer trophy = Child(ball.gameObject, "Trophy", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        Host.Step();
        Assert.Equal(new Vector3(2, 5, 0), ball.transform.position);
        Assert.Equal(30f, ball.transform.eulerAngles.z, 3);
        // The saved ball3 position, z rotation and trophy 7 are restored on the first step.
        Assert.Equal("t7", trophy.sprite.name);

        ball.transform.position = new Vector3(1, 1, 0);
        CraneClaw.activated = true;
        Host.Run(0.4f);
        // While the claw is active the position is not saved; within 0.4 s of its release it is.
        Assert.Equal(2f, PlayerPrefs.GetFloat("ball3_x"));
        CraneClaw.activated = false;
        Host.Run(0.4f);
        Assert.Equal(1f, PlayerPrefs.GetFloat("ball3_x"));

        CraneBall.fnc_UpdateBall = true;
        Host.Step();
        CraneBall.fnc_UpdateBall = false;
        // A reroll makes the shown trophy match TrophyNumber, which is saved within 0.32 s.
        Assert.Equal("t" + ball.TrophyNumber, trophy.sprite.name);
        Host.Run(0.32f);
        Assert.Equal(ball.TrophyNumber, PlayerPrefs.GetInt("ball3_trophy"));

        CraneBall other = Make("Ball4", 0, 0, typeof(SpriteRenderer), typeof(CraneBall)).GetComponent<CraneBall>();
        other.ballNumber = 4;
        Host.Step();
        ball.transform.position = other.transform.position = new Vector3(6, 6, 0);
        Host.Run(0.4f);
        Assert.Equal(6f, PlayerPrefs.GetFloat("ball3_x"));
        // Each ball saves under its own ballNumber, so two balls at the same spot do not overwrite
        // each other.
        Assert.Equal(6f, PlayerPrefs.GetFloat("ball4_x"));
    }
}
