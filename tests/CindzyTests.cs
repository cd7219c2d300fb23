/*
 * Tests for the Boss3 (Cindzy) fight and its spawned objects. Arena builds the whole scene by hand
 * for each test: the player, camera, saws, hit objects, UI, prefabs, and /Boss3 with its core and
 * two attacks. The shared fields keep handles on these objects for the assertions. Tests that
 * drive one attack or prefab turn the core off first so it does not start attacks of its own. The
 * static Cindzy_core flags (bossIntro, isAttacking, damageProtected, bossHP) are set by the tests
 * and carry state through the scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;
using Xunit;

public class CindzyTests : StageTest
{
    readonly Sprite[] art = { new Sprite("a"), new Sprite("b"), new Sprite("c") };
    /// <summary>
    /// Handles set by Arena and read by the tests. shuriken and nade are the tagged objects whose
    /// touch deals damage.
    /// </summary>
    GameObject boss, killed, ui, teleport, subCore, shuriken, nade;
    Cindzy_core core;

    /// <summary>The arena the boss scripts find, the prefabs they spawn, and /Boss3 with its core and attacks.</summary>
    Cindzy_core Arena(bool retry)
    {
        // Creates a named child with the given components under a parent, for the named paths the
        // scripts look up.
        GameObject Child(GameObject parent, string name, params System.Type[] types)
        {
            GameObject g = new GameObject(name, types);
            g.transform.SetParent(parent.transform);
            return g;
        }
        GameObject player = MakePlayer(0, 7);
        // These objects are built under the exact names and paths the boss scripts look up: the
        // player's EfouerringCheck child, Main Camera, Globals/TransitionTo, Flash, and the saw
        // blades.
        Child(player, "EfouerringCheck");
        Child(player.transform.parent.gameObject, "Main Camera", typeof(CameraFollow));
        Child(new GameObject("Globals"), "TransitionTo", typeof(SpriteRenderer));
        Make("Flash", 0, 0, typeof(SpriteRenderer));
        GameObject scenery = new GameObject("Scenery");
        // Saw and Saw2 sit at the root while Saw3 and Saw4 sit under Scenery, so both lookups are
        // covered. Each saw gets a Blade collider that the defeat must turn off.
        foreach (GameObject saw in new[] { new GameObject("Saw"), new GameObject("Saw2"), Child(scenery, "Saw3"), Child(scenery, "Saw4") })
            Child(saw, "Blade", typeof(CircleCollider2D));
        shuriken = new GameObject("Shuriken", typeof(BoxCollider2D)) { tag = "PacaneShuriken" };
        nade = new GameObject("Nade", typeof(BoxCollider2D)) { tag = "BurgerNade" };
        ui = new GameObject("UI");
        Child(Child(ui, "Mask"), "Health", typeof(RectTransform));
        // The UI starts hidden, and its Mask/Health width serves as the health bar the hits test
        // reads.
        ui.SetActive(false);

        teleport = Host.Prefab("Teleport");
        teleport.AddComponent<SpriteRenderer>();
        teleport.AddComponent<_Teleport>().anim = art;
        subCore = Host.Prefab("SubCore");
        subCore.AddComponent<SpriteRenderer>();
        Child(subCore, "Name", typeof(SpriteRenderer));
        _SubCore sc = subCore.AddComponent<_SubCore>();
        sc.dmg_audio = subCore.AddComponent<AudioSource>();
        sc.protect_audio = subCore.AddComponent<AudioSource>();
        GameObject fan = Host.Prefab("Fan");
        fan.AddComponent<SpriteRenderer>();
        _Fan f = fan.AddComponent<_Fan>();
        f.anim = f.animLoop = art;
        // The push areas start inactive, so the fan attack test can see which one the fan turns
        // on.
        f.PushTopLeft = Child(fan, "PushToLeft", typeof(AreaEffector2D));
        f.PushTopRight = Child(fan, "PushToRight", typeof(AreaEffector2D));
        f.PushTopLeft.SetActive(false);
        f.PushTopRight.SetActive(false);
        GameObject icicle = Host.Prefab("Icicle");
        icicle.AddComponent<SpriteRenderer>();
        icicle.AddComponent<_Icicle>();
        killed = new GameObject("CindzyKilled");
        killed.SetActive(false);
        _CindzyKilled k = killed.AddComponent<_CindzyKilled>();
        // All three defeat sounds share one AudioSource, because this test only needs them to
        // exist.
        k.chialage = k.kirbymusic = k.herewego = killed.AddComponent<AudioSource>();
        k.TeleportPrefab = teleport;

        // The boss has two AudioSources, and the core's protect_audio is the second. The core
        // starts at x 0, so a move to (9, 8) shows the fight has begun.
        boss = Make("Boss3", 0, 8, typeof(SpriteRenderer), typeof(AudioSource), typeof(AudioSource), typeof(BoxCollider2D));
        Child(boss, "Collider", typeof(BoxCollider2D));
        Child(boss, "Name", typeof(SpriteRenderer));
        Cindzy_atk_Fan fa = boss.AddComponent<Cindzy_atk_Fan>();
        fa.anim = fa.namePlate = art;
        fa.TeleportPrefab = teleport;
        fa._SubCore = subCore;
        fa._Fan = fan;
        Cindzy_atk_Icicle ia = boss.AddComponent<Cindzy_atk_Icicle>();
        ia.anim = ia.namePlate = art;
        ia.TeleportPrefab = teleport;
        ia._SubCore = subCore;
        ia._Icicle = icicle;
        core = boss.AddComponent<Cindzy_core>();
        core.cindzy_sr = boss.GetComponent<SpriteRenderer>();
        core.protect_audio = boss.GetComponents<AudioSource>()[1];
        core.UIcontainer = ui;
        core.TeleportPrefab = teleport;
        core.KilledBoss = killed;
        core.attackList = new MonoBehaviour[] { fa, ia };
        // True marks the intro as already seen, so the fight starts at once, as on a retry.
        Cindzy_core.bossIntro = retry;
        return core;
    }

    [Fact]
    public void IntroTakesControlAwayThenStartsTheFight()
    {
        Arena(false);
        Host.Step();
        // Control is taken from the player on the first step of the intro.
        Assert.False(Movement.haveControl);
        Host.Run(7.1f);
        // By 7.1 s the intro flag is set but control is still off. By 7.6 s control and the weapon
        // are back and the boss stands at (9, 8).
        Assert.True(Cindzy_core.bossIntro);
        Assert.False(Movement.haveControl);
        Host.Run(0.5f);
        Assert.True(Movement.haveControl);
        Assert.True(Config.WeaponActivated);
        Assert.Equal(new Vector3(9, 8, 0), boss.transform.position);
    }

    [Fact]
    public void RetrySkipsTheIntroAndTheFightRunsAttacksWithoutRepeats()
    {
        Arena(true);
        Host.Step();
        Assert.True(Movement.haveControl);
        Assert.Equal(new Vector3(9, 8, 0), boss.transform.position);
        List<int> picks = new List<int>();
        for (int i = 0; i < 1500; i++)
        {
            bool was = Cindzy_core.isAttacking;
            Host.Step();
            // Only the step where isAttacking goes from false to true records the attack the core
            // chose. In 1500 steps at least three must start, and no two in a row may be the same.
            if (!was && Cindzy_core.isAttacking) picks.Add(core.currentAction);
        }
        Assert.True(picks.Count >= 3);
        Assert.All(picks.Zip(picks.Skip(1)), p => Assert.NotEqual(p.First, p.Second));
    }

    [Fact]
    public void HitsLowerHPOnTheNextStepAndFlashAndOnlyFlashWhenProtected()
    {
        Arena(true);
        Host.Step();
        // Damage is applied a step after the touch: HP is still 250 at once and 249 after the
        // step. A shuriken deals 1 and is destroyed, which Unity's bool conversion reads as false.
        Touch(boss, shuriken);
        Assert.Equal(250, Cindzy_core.bossHP);
        Host.Step();
        Assert.Equal(249, Cindzy_core.bossHP);
        Assert.Equal(Color.red, core.cindzy_sr.color);
        Assert.False(shuriken);
        // A nade deals 3, so HP goes 249 to 246 and the damage sound has played twice.
        Touch(boss, nade);
        Host.Step();
        Assert.Equal(246, Cindzy_core.bossHP);
        Assert.Equal(2, core.dmg_audio.playCount);
        // The health bar is 200 units wide at full HP and scales with HP: 200 × 246 / 250 = 196.8.
        Assert.Equal(200f * 246 / 250, ui.transform.Find("Mask/Health").GetComponent<RectTransform>().sizeDelta.x, 3);

        // While protected, the hit only plays the protect sound, and the nade is neither used up
        // nor destroyed.
        Cindzy_core.damageProtected = true;
        Touch(boss, nade);
        Host.Step();
        Assert.Equal(246, Cindzy_core.bossHP);
        Assert.Equal(1, core.protect_audio.playCount);
        Assert.True(nade);
    }

    [Fact]
    public void AtZeroHPTheBossGivesWayToTheDefeatThatClearsTheArenaAndLoadsTheWorldMap()
    {
        Arena(true);
        // An object named like a spawned wall clone, which the defeat is expected to clear by 1 s.
        GameObject wall = Make("Wall(Clone)", 3, 8);
        Host.Run(0.1f);
        Cindzy_core.bossHP = 0;
        // On the step after HP reaches 0, the boss is destroyed and the defeat object turns on
        // where the boss stood, at (9, 8). The saw blades' colliders are turned off, both at the
        // root and under Scenery.
        Host.Step();
        Assert.False(boss);
        Assert.True(killed.activeSelf);
        Assert.Equal(new Vector3(9, 8, 0), killed.transform.position);
        Assert.False(GameObject.Find("/Scenery/Saw4/Blade").GetComponent<CircleCollider2D>().enabled);
        Assert.False(GameObject.Find("/Saw/Blade").GetComponent<CircleCollider2D>().enabled);
        Host.Run(1f);
        Assert.False(wall);
        Assert.False(Movement.haveControl);
        Host.Run(6.5f);
        // The transition sprite is fully opaque by 7.6 s, and the world map is loaded by 8.6 s.
        Assert.Equal(1f, GameObject.Find("/Globals/TransitionTo").GetComponent<SpriteRenderer>().color.a, 1);
        Host.Run(1f);
        Assert.Equal("Scenes/Adventure/World Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FanAttackBringsItsPartnerAndAFanPushingAwayFromTheBossThenEnds()
    {
        // The core is turned off and isAttacking is set by hand, so only the Fan attack runs,
        // started the way the core starts it.
        Arena(true).enabled = false;
        Cindzy_core.isAttacking = true;
        boss.GetComponent<Cindzy_atk_Fan>().Invoke("Execute", 0);
        Host.Run(0.4f);
        // The boss may end up on either side, so the positions and forces are checked against the
        // sign of its x.
        float side = Mathf.Sign(boss.transform.position.x);
        Assert.Equal(9.75f * side, GameObject.Find("/SubCore(Clone)").transform.position.x);
        AreaEffector2D[] push = GameObject.Find("/Fan(Clone)").GetComponentsInChildren<AreaEffector2D>();
        Host.Run(0.3f);
        // The force is summed over both push areas, so whichever one is active counts. At 0.7 s
        // the sum is -9 × side and at 0.8 s it is -600 × side, always pushing away from the boss.
        Assert.Equal(-9f * side, push.Sum(p => p.forceMagnitude));
        Host.Run(0.1f);
        Assert.Equal(-600f * side, push.Sum(p => p.forceMagnitude));
        Host.Run(6.4f);
        Assert.False(Cindzy_core.isAttacking);
        Assert.Null(GameObject.Find("/SubCore(Clone)"));
        // When the attack ends, the partner is gone and the Name plate is back at its local offset
        // of (0, 0.75).
        Assert.Equal(new Vector3(0, 0.75f, 0), boss.transform.Find("Name").localPosition);
    }

    [Fact]
    public void IcicleAttackFiresFromBothSidesThenEnds()
    {
        Arena(true).enabled = false;
        Cindzy_core.isAttacking = true;
        boss.GetComponent<Cindzy_atk_Icicle>().Invoke("Execute", 0);
        Host.Run(0.82f);
        // Within 0.82 s an icicle appears at the boss's x, checked to whole units. By 5.82 s the
        // partner stands at the mirrored x and the boss is parked at x 99. The attack is over by
        // 11.02 s.
        float side = boss.transform.position.x;
        Assert.Equal(side, GameObject.Find("/Icicle(Clone)").transform.position.x, 0);
        Host.Run(5f);
        Assert.Equal(-side, GameObject.Find("/SubCore(Clone)").transform.position.x);
        Assert.Equal(99f, boss.transform.position.x);
        Host.Run(5.2f);
        Assert.False(Cindzy_core.isAttacking);
        Assert.Null(GameObject.Find("/SubCore(Clone)"));
    }

    [Fact]
    public void MeteorFallsAndExplodesWithFlashRumbleAndAShortHitbox()
    {
        Arena(false).enabled = false;
        GameObject blast = Host.Prefab("MeteorExplosion"), meteor = Host.Prefab("Meteor");
        GameObject hit = new GameObject("Explosion", typeof(SpriteRenderer), typeof(BoxCollider2D));
        hit.transform.SetParent(blast.transform);
        hit.SetActive(false);
        _MeteorExplosion e = blast.AddComponent<_MeteorExplosion>();
        e.Explosion = hit;
        e.Explosion_sfx = blast.AddComponent<AudioSource>();
        // 24 frames of animation, so the explosion has enough frames for the timed hitbox and fade
        // checks.
        e.explosionAnim = Enumerable.Repeat(art[0], 24).ToArray();
        new GameObject("Fire", typeof(SpriteRenderer)).transform.SetParent(meteor.transform);
        _Meteor m = meteor.AddComponent<_Meteor>();
        m.anim = art;
        m._MeteorExplosion = blast;

        // A meteor dropped from (2, 20) explodes at (2, 12.5) by 3.24 s, with full rumble and a
        // Flash alpha between 0.4 and 0.55.
        Object.Instantiate(meteor, new Vector3(2, 20, 0), Quaternion.identity);
        Host.Run(3.24f);
        GameObject boom = GameObject.Find("/MeteorExplosion(Clone)");
        Assert.Null(GameObject.Find("/Meteor(Clone)"));
        Assert.Equal(new Vector3(2, 12.5f, 0), boom.transform.position);
        Assert.Equal(1f, GamePad.LeftMotor);
        Assert.InRange(GameObject.Find("/Flash").GetComponent<SpriteRenderer>().color.a, 0.4f, 0.55f);
        // The hitbox is off again 0.5 s later. By 7.74 s the rumble has stopped and the explosion
        // is destroyed.
        Host.Run(0.5f);
        Assert.False(boom.transform.Find("Explosion").GetComponent<BoxCollider2D>().enabled);
        Host.Run(4f);
        Assert.Equal(0f, GamePad.LeftMotor);
        Assert.False(boom);
    }

    [Fact]
    public void SaiyenWallWatsonAndTeleportGrowWalkAnimateAndGo()
    {
        Arena(false).enabled = false;
        GameObject saiyen = Make("Saiyen", 0, 0, typeof(SpriteRenderer), typeof(_Saiyen));
        saiyen.GetComponent<_Saiyen>().anim = art;
        GameObject wall = new GameObject("Wall");
        for (int i = 1; i < 4; i++)
            new GameObject("t" + i) { transform = { localScale = Vector3.zero } }.transform.SetParent(wall.transform);
        wall.AddComponent<_Wall>();
        GameObject watson = Make("WatsonCindzy", 5, 9.5f);
        GameObject left = new GameObject("ToTheLeft", typeof(SpriteRenderer));
        left.transform.SetParent(watson.transform);
        left.SetActive(false);
        _WatsonCindzy w = watson.AddComponent<_WatsonCindzy>();
        w.ToTheLeft = left;
        w.Anim = art;
        GameObject tp = Object.Instantiate(teleport, Vector3.zero, Quaternion.identity);
        Host.Run(2.1f);
        Assert.Equal(Vector3.one, saiyen.transform.localScale);
        Assert.Contains(saiyen.GetComponent<SpriteRenderer>().sprite, art);
        Assert.Single(wall.GetComponentsInChildren<Transform>(), t => t.localScale == Vector3.one && t != wall.transform);
        // Watson walks from x 5 to -9 at the same height and turns on its animated ToTheLeft
        // sprite. The teleport effect has removed itself by then.
        Assert.Equal(new Vector3(-9, 9.5f, 0), watson.transform.position);
        Assert.True(left.activeSelf);
        Assert.Contains(left.GetComponent<SpriteRenderer>().sprite, art);
        Assert.False(tp);
    }

    [Fact]
    public void SubCoreAndDamageCallerHitsLowerTheBossHP()
    {
        Arena(false).enabled = false;
        GameObject part = Object.Instantiate(subCore, Vector3.zero, Quaternion.identity), caller = Make("Caller", 0, 0, typeof(SpriteRenderer), typeof(AudioSource), typeof(_DamageCaller));
        caller.GetComponent<_DamageCaller>().dmg_audio = caller.GetComponent<AudioSource>();
        Host.Step();
        // A hit on the partner counts against the boss's HP: a shuriken takes it from 250 to 249
        // and turns the partner red.
        Touch(part, shuriken);
        Host.Step();
        Assert.Equal(249, Cindzy_core.bossHP);
        Assert.Equal(Color.red, part.GetComponent<SpriteRenderer>().color);
        Assert.False(shuriken);

        Cindzy_core.damageProtected = true;
        Touch(part, nade);
        Touch(caller, nade);
        Host.Step();
        // With protection on, the partner plays its protect sound instead of taking damage. The
        // drop from 249 to 246 comes through the damage caller touched by the same nade.
        Assert.Equal(246, Cindzy_core.bossHP);
        Assert.Equal(1, part.GetComponent<_SubCore>().protect_audio.playCount);
        // A partner that is not damageable takes no hit, even with protection off.
        part.GetComponent<_SubCore>().damageable = false;
        Cindzy_core.damageProtected = false;
        Touch(part, nade);
        Host.Step();
        Assert.Equal(246, Cindzy_core.bossHP);
    }
}
