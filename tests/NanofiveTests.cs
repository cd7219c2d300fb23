/*
 * Checks the Nanofive boss and its attacks against a fixed arena: Arena lays out the objects
 * looked up by name and Wire fills inspector fields by type. AttackEnds steps the host while the
 * static Nanofive_core.isAttacking rises and then falls, and most timings are compared with 0.5 s
 * of waiting before the first attack plus the attack's own length. Static values such as bossHP,
 * isAttacking and Config.Health are read or set directly, so a test sees them only as it leaves
 * them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NanofiveTests : StageTest
{
    /// <summary>The arena: a still player at (-3, 5) under /Character with its Main Camera, /Globals/TransitionTo, and
    /// the root Boss at (9, 8) with a Sword, the given attacks in Nanofive_core's list and an inactive _NanoKilled as KilledBoss.</summary>
    static Nanofive_core Arena(params Type[] attacks)
    {
        // The kinematic player stays at (-3, 5), giving attacks aimed at the player a fixed
        // target.
        MakePlayer(-3, 5).GetComponent<Rigidbody2D>().isKinematic = true;
        new GameObject("Main Camera").transform.SetParent(GameObject.Find("/Character").transform);
        new GameObject("TransitionTo", typeof(SpriteRenderer)).transform.SetParent(new GameObject("Globals").transform);
        GameObject boss = Make("Boss", 9, 8, typeof(SpriteRenderer));
        new GameObject("Sword").transform.SetParent(boss.transform);
        Nanofive_core core = boss.AddComponent<Nanofive_core>();
        // Attack components go on the boss itself, in the order given; the fight runs them in that
        // order.
        core.attackList = attacks.Select(t => (MonoBehaviour)Wire(boss, t)).ToArray();
        core.KilledBoss = Make("NanoKilled", 0, 0, typeof(SpriteRenderer));
        Wire(core.KilledBoss, typeof(_NanoKilled));
        // KilledBoss starts inactive; the boss shows it on death.
        core.KilledBoss.SetActive(false);
        return core;
    }

    /// <summary>The inspector's part: blank sprites, an AudioSource per sound, a child per object (SpriteRenderer, Light2D, child Square).</summary>
    static Component Wire(GameObject g, Type type)
    {
        // Fields of any other type are left as they are.
        Component c = g.AddComponent(type);
        foreach (var f in type.GetFields())
            if (f.FieldType == typeof(Sprite[])) f.SetValue(c, Enumerable.Range(0, 9).Select(i => new Sprite(f.Name + i)).ToArray());
            else if (f.FieldType == typeof(AudioSource)) f.SetValue(c, g.AddComponent<AudioSource>());
            else if (f.FieldType == typeof(GameObject))
            {
                // worldPositionStays is false below, so the child keeps a zero local position and
                // sits on its parent.
                GameObject child = new GameObject(f.Name, typeof(SpriteRenderer), typeof(UnityEngine.Experimental.Rendering.Universal.Light2D));
                new GameObject("Square").transform.SetParent(child.transform);
                child.transform.SetParent(g.transform, false);
                f.SetValue(c, child);
            }
        return c;
    }

    /// <summary>Runs the host until an attack has started and ended; gives the time.</summary>
    static float AttackEnds()
    {
        while (!Nanofive_core.isAttacking && Time.time < 40) Host.Step();
        while (Nanofive_core.isAttacking && Time.time < 40) Host.Step();
        // Each loop stops at 40 s, so an attack that never starts or never ends cannot hang the
        // run; the time returned is absolute, not measured from the call.
        return Time.time;
    }

    static int Count(string name) => SceneManager.GetActiveScene().GetRootGameObjects().Count(g => g.name == name);

    [Fact]
    public void FightRunsTheAttacksInTurnEachAfterTheLastEnds()
    {
        Nanofive_core core = Arena(typeof(Nanofive_atk_DoubleZigZag), typeof(Nanofive_atk_PlasmaFire));
        int last = -1;
        for (int i = 0; i < 4; i++)
        {
            AttackEnds();
            // The old value of last is read before it is reassigned, so each finished attack must
            // have a different index than the one before: 0, 1, 0, 1.
            Assert.NotEqual(last, last = core.currentAction);
        }
        Assert.Equal(2, Count("DoubleZigZag(Clone)"));
        Assert.Equal(2, Count("PlasmaBall(Clone)"));
        // Four 0.5 s pauses, two 4.7 s zigzags and two 2.6 s plasma sweeps add up to 16.6 s.
        Assert.Equal(4 * 0.5f + 2 * 4.7f + 2 * 2.6f, Time.time, 0.1f);
    }

    [Fact]
    public void HitsCountOnTheNextStepAndFlashShurikensGoAndNoneWhileThePlayerIsDead()
    {
        GameObject boss = Arena().gameObject;
        GameObject shuriken = Make("Shuriken", 9, 8, typeof(BoxCollider2D));
        GameObject nade = Make("Nade", 9, 8, typeof(BoxCollider2D));
        shuriken.tag = "PacaneShuriken";
        nade.tag = "BurgerNade";
        Host.Step();

        Touch(boss, shuriken);
        // The hit is not applied until the next step.
        Assert.Equal(250, Nanofive_core.bossHP);
        Host.Step();
        Assert.Equal(250 - Config.Weapon_PacaneShuriken_Damage, Nanofive_core.bossHP);
        Assert.False(shuriken);
        // A shuriken is destroyed on hitting the boss, which flashes red for under 0.3 s.
        Assert.Equal(Color.red, boss.GetComponent<SpriteRenderer>().color);
        Host.Run(0.3f);
        Assert.Equal(Color.white, boss.GetComponent<SpriteRenderer>().color);

        Touch(boss, nade);
        Host.Step();
        int hp = Nanofive_core.bossHP;
        Assert.Equal(250 - Config.Weapon_PacaneShuriken_Damage - Config.Weapon_BurgerGrenade_Damage, hp);
        Assert.True(nade);
        Config.Health = 0;
        Touch(boss, nade);
        Host.Step();
        // With Config.Health at 0, a hit does no damage.
        Assert.Equal(hp, Nanofive_core.bossHP);
    }

    [Fact]
    public void LastHitShowsKilledBossWhereTheBossStoodWhichFreezesThePlayerAndGoesToTheWorldMap()
    {
        Nanofive_core core = Arena();
        GameObject shuriken = Make("Shuriken", 9, 8, typeof(BoxCollider2D));
        shuriken.tag = "PacaneShuriken";
        Host.Step();
        Nanofive_core.bossHP = 1;
        Touch(core.gameObject, shuriken);
        Host.Step();
        // One shuriken at 1 HP destroys the boss and shows KilledBoss at its last position (9, 8).
        Assert.False(core);
        Assert.True(core.KilledBoss.activeSelf);
        Assert.Equal(new Vector3(9, 8, 0), core.KilledBoss.transform.position);
        Host.Step();
        Assert.True(Config.levelCompleted);
        Assert.False(Movement.haveControl);
        // The step after that completes the level, takes away control and moves Main Camera to the
        // root.
        Assert.NotNull(GameObject.Find("/Main Camera"));

        Host.Run(14.5f);
        // The world map loads within 14.5 s.
        Assert.Equal("Scenes/Adventure/World Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BigBangJumpsBlastsFromTheTopThenWalksToASide()
    {
        Nanofive_atk_BigBang bang = Arena(typeof(Nanofive_atk_BigBang)).GetComponent<Nanofive_atk_BigBang>();
        Host.Run(1.04f);
        Assert.Equal(new Vector3(0, 14, 0), bang.transform.position);
        Assert.Equal(1, bang.jump_sfx.playCount);
        // Either of the two blast prefabs may appear, so both names are tried.
        GameObject blast = GameObject.Find("/BigBang(Clone)") ?? GameObject.Find("/DoubleBang(Clone)");
        Assert.Equal(new Vector3(0, 14, 0), blast.transform.position);

        // The attack ends at 4.37 s, 3.87 s after it starts.
        Assert.Equal(0.5f + 3.87f, AttackEnds(), 0.05f);
        Assert.Equal(9, Math.Abs(bang.transform.position.x));
        Assert.Equal(8, bang.transform.position.y);
        // It lands at x = 9 or -9 at its home height of 8, with flipX on only on the left side and
        // a walk frame showing.
        Assert.Equal(bang.transform.position.x < 0, bang.GetComponent<SpriteRenderer>().flipX);
        Assert.Contains(bang.GetComponent<SpriteRenderer>().sprite, bang.WalkAnim);
    }

    [Fact]
    public void DoubleZigZagFiresFromTheBossTowardTheCentreAndHolds()
    {
        Nanofive_core core = Arena(typeof(Nanofive_atk_DoubleZigZag));
        Assert.Equal(0.5f + 4.7f, AttackEnds(), 0.05f);
        Assert.Equal(new Vector3(9, 8, 0), GameObject.Find("/DoubleZigZag(Clone)").transform.position);
        // Firing from (9, 8) toward the centre flips the boss to face left.
        Assert.True(core.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void GazTorchIsThrownOnThePlayerEndsTheAttackOnLandingAndBurnsOut()
    {
        Nanofive_core core = Arena(typeof(Nanofive_atk_GazTorch));
        GameObject prefab = Host.Prefab("GazTorch");
        Wire(prefab, typeof(_GazTorch));
        core.GetComponent<Nanofive_atk_GazTorch>().GazTorch = prefab;
        Host.Run(0.52f);
        _GazTorch torch = GameObject.Find("/GazTorch(Clone)").GetComponent<_GazTorch>();
        Assert.Equal(new Vector3(9, 8, 0), torch.transform.position);

        // The attack ends when the torch lands: after 0.5 s of waiting, 1.2 s and then 0.8 to 1.1
        // s of flight.
        Assert.InRange(AttackEnds(), 0.5f + 1.2f + 0.8f, 0.5f + 1.2f + 1.1f);
        Assert.Equal(1, torch.sfx_boom.playCount);
        Assert.Equal(-3, torch.Explosion.transform.position.x);
        Host.Run(0.6f);
        // The explosion is at the player's x, and 0.6 s later the fire sits at (-3, 7), 2 above
        // the player.
        Assert.Equal(new Vector3(-3, 7, 0), torch.Fire.transform.position);
        Host.Run(8.5f);
        Assert.True(torch);
        Host.Run(1.1f);
        // The torch lasts between 9.1 and 10.2 s after landing.
        Assert.False(torch);
    }

    [Fact]
    public void TorchesLandOnThePlayerEndTheAttackAndBurnThreeSeconds()
    {
        MakePlayer(-3, 5).GetComponent<Rigidbody2D>().isKinematic = true;
        GameObject prefab = Host.Prefab("Torches");
        Wire(prefab, typeof(_Torches));
        _Torches torch = UnityEngine.Object.Instantiate(prefab, new Vector2(9, 8), Quaternion.identity).GetComponent<_Torches>();
        // With no boss running, isAttacking is set by hand so that the first loop in AttackEnds
        // passes at once and the second waits for the torch to clear it.
        Nanofive_core.isAttacking = true;

        Assert.InRange(AttackEnds(), 1.2f + 0.8f, 1.2f + 1.1f);
        Assert.Equal(-3, torch.Fire.transform.position.x);
        Assert.Equal(1, torch.sfx_burning.playCount);
        Host.Run(3f);
        Assert.True(torch);
        Host.Run(1.1f);
        // The fire burns for more than 3 s and is gone by 4.1 s.
        Assert.False(torch);
    }

    [Fact]
    public void PlasmaFireSweepsABallAcrossThatDropsFiresAndFadesOut()
    {
        Nanofive_core core = Arena(typeof(Nanofive_atk_PlasmaFire));
        GameObject prefab = Host.Prefab("PlasmaBall");
        _PlasmaBall ball = (_PlasmaBall)Wire(prefab, typeof(_PlasmaBall));
        ball.Fire = Host.Prefab("Fire");
        ball.Fire.AddComponent<SpriteRenderer>();
        Wire(ball.Fire, typeof(_PlasmaBallFire));
        core.GetComponent<Nanofive_atk_PlasmaFire>().PlasmaBall = prefab;
        Host.Run(0.52f);
        ball = GameObject.Find("/PlasmaBall(Clone)").GetComponent<_PlasmaBall>();
        Assert.Equal(9, ball.transform.position.x);

        // The sweep ends 2.6 s after it starts, with the ball at x = -13 and its light at zero or
        // below.
        Assert.Equal(0.5f + 2.6f, AttackEnds(), 0.05f);
        Assert.Equal(-13, ball.Ball.transform.position.x);
        Assert.True(ball.Ball.GetComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>().intensity <= 0);
        Assert.Equal(11, Count("Fire(Clone)"));
        // The ball drops 11 fires at a height of 6.7, and all of them are gone along with the ball
        // 1.7 s later.
        Assert.Equal(6.7f, GameObject.Find("/Fire(Clone)").transform.position.y, 0.01f);
        Host.Run(1.7f);
        Assert.False(ball);
        Assert.Equal(0, Count("Fire(Clone)"));
    }

    [Theory]
    [InlineData(250, 0.7f)]
    [InlineData(100, 0.6f)]
    public void RunWindsUpThenSlashesAcrossTheArena(int hp, float windUp)
    {
        Nanofive_atk_Run run = Arena(typeof(Nanofive_atk_Run)).GetComponent<Nanofive_atk_Run>();
        Nanofive_core.bossHP = hp;
        // A full-health boss (250) winds up for 0.7 s and a weakened one (100) for 0.6 s; the
        // slash then takes 1 s.
        Assert.Equal(0.5f + windUp + 1f, AttackEnds(), 0.05f);
        Assert.Equal(new Vector3(-9, 8, 0), run.transform.position);
        Assert.True(run.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(1, run.slash.playCount);
        // The run crosses 18 units to (-9, 8) and leaves the slash line at an x scale of -144, the
        // hitbox off and the rumble at zero.
        Assert.Equal(-144, run.line.transform.localScale.x);
        Assert.False(run.hitbox.activeSelf);
        Assert.Equal(0, XInputDotNetPure.GamePad.LeftMotor);
    }
}
