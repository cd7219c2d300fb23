/*
 * Checks each enemy type's behaviour with no level around it: Enemy builds the object as its
 * prefab would be, Hit makes a tagged weapon touch it, and Host.Step or Host.Run advance time.
 * Results are read from positions, velocities, sprites, play counts, the count of spawned clones
 * at the scene root and, via reflection, the private HP field. Several tests count ticks, taking a
 * tick as 0.02 s as the 64 * 0.02f run assumes. The last three tests loop over Enemies, destroying
 * each enemy before the next one is built so no two share the scene.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EnemiesTests : StageTest
{
    /// <summary>
    /// The seven types the shared hit, damage and death tests loop over; Slowpoke is skipped or
    /// handled apart where one hit already kills it.
    /// </summary>
    static readonly Type[] Enemies = { typeof(Barney), typeof(burgerTime), typeof(burgerTime_ad), typeof(burgerTimeGrenade), typeof(Slowpoke), typeof(Ultramar), typeof(_Minions) };

    /// <summary>The enemy as its prefab holds it: body without gravity (there is no ground here), three child parts,
    /// and its references set as the editor would (components of its own, blank art, blank prefabs).</summary>
    static T Enemy<T>(float x = 5, float y = 0, bool asset = false) where T : Component => (T)Enemy(typeof(T), x, y, asset);
    /// <summary>
    /// Components are added before the enemy type, and the enemy's fields are filled after it has
    /// been added; with asset set, the object comes from Host.Prefab so other code can instantiate
    /// it as a projectile.
    /// </summary>
    static Component Enemy(Type type, float x = 5, float y = 0, bool asset = false)
    {
        GameObject g = asset ? Host.Prefab(type.Name) : Make(type.Name, x, y);
        foreach (Type c in new[] { typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(AudioSource), typeof(Animator), typeof(BoxCollider2D) }) g.AddComponent(c);
        g.GetComponent<Rigidbody2D>().gravityScale = 0;
        for (int i = 0; i < 3; i++) new GameObject("part" + i, typeof(BoxCollider2D)).transform.SetParent(g.transform);
        Component e = g.AddComponent(type);
        foreach (FieldInfo f in type.GetFields())
        {
            Type t = f.FieldType;
            // A component-typed field gets this object's own component of that type; Sprite,
            // Sprite[] and AudioClip fields get blank assets named after the field; GameObject
            // fields get a host prefab of the field's name; any other field is written back with
            // its current value.
            object v = typeof(Component).IsAssignableFrom(t) ? g.GetComponent(t) : t == typeof(Sprite) ? new Sprite(f.Name)
                : t == typeof(Sprite[]) ? new[] { new Sprite("a"), new Sprite("b") } : t == typeof(AudioClip) ? new AudioClip(f.Name, 1)
                : t == typeof(GameObject) ? Host.Prefab(f.Name) : f.GetValue(e);
            f.SetValue(e, v);
        }
        return e;
    }

    /// <summary>
    /// The weapon is returned so the caller can check afterwards whether the enemy consumed it.
    /// </summary>
    static GameObject Hit(Component enemy, string tag)
    {
        GameObject weapon = new GameObject(tag, typeof(BoxCollider2D)) { tag = tag };
        Touch(enemy.gameObject, weapon);
        return weapon;
    }

    /// <summary>
    /// Reads the non-public instance field named exactly "HP"; a type without such a field would
    /// make GetField return null here.
    /// </summary>
    static int HP(Component e) => (int)e.GetType().GetField("HP", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e);
    /// <summary>
    /// Counts root objects by exact name, such as "burgerTime_ad(Clone)" for instantiated copies.
    /// </summary>
    static int Count(string name) => SceneManager.GetActiveScene().GetRootGameObjects().Count(g => g.name == name);

    [Fact]
    public void BarneyDiesAtTheFifthShuriken()
    {
        Barney b = Enemy<Barney>();
        Host.Step();
        for (int i = 0; i < 4; i++) Hit(b, "PacaneShuriken");
        Host.Step();
        // Four shurikens are not enough: the sprite is still the blank null one the enemy started
        // with.
        Assert.Null(b.GetComponent<SpriteRenderer>().sprite);
        Hit(b, "PacaneShuriken");
        Host.Step();
        Assert.Same(b.DeadSprite, b.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void BurgerTimeWalksAtTheVisiblePlayerInsideItsDeadZoneAndSpawnsEvery181Ticks()
    {
        MakePlayer();
        burgerTime bt = Enemy<burgerTime>();
        // Pointing the spawn field at a prefab-built burgerTime_ad makes each spawn show up under
        // the name counted below.
        bt.projectile_burgertime_ad = Enemy<burgerTime_ad>(asset: true).gameObject;
        Host.Run(0.5f);
        // Before OnBecameVisible the enemy neither moves nor spawns.
        Assert.Equal(5, bt.transform.position.x);
        Assert.Equal(0, Count("burgerTime_ad(Clone)"));

        bt.SendMessage("OnBecameVisible");
        Host.Step();
        Assert.Equal(1, Count("burgerTime_ad(Clone)"));
        Assert.Equal(-2, bt.rb.velocity.x);
        float least = 5;
        // Over the next 180 ticks the lowest x is recorded; it must stop near -1 and stay within
        // about one unit of the centre, with no second spawn yet.
        for (int i = 0; i < 180; i++, Host.Step()) least = Mathf.Min(least, bt.transform.position.x);
        Assert.Equal(1, Count("burgerTime_ad(Clone)"));
        Assert.InRange(least, -1.1f, -1f);
        Assert.InRange(bt.transform.position.x, -1.1f, 1.1f);
        // The 181st tick after the first spawn brings the second spawn.
        Host.Step();
        Assert.Equal(2, Count("burgerTime_ad(Clone)"));

        // A downward speed of 6 is treated as falling, which switches the audio clip to sfx_2.
        bt.rb.velocity = new Vector2(0, -6);
        Host.Step();
        Assert.True(bt.falling);
        Assert.Same(bt.sfx_2, bt.audiosource.clip);
    }

    [Fact]
    public void BurgerTimeAdHopsRunsAtTheVisiblePlayerAndFallsOutBelowMinus15()
    {
        MakePlayer();
        burgerTime_ad ad = Enemy<burgerTime_ad>();
        ad.rb.gravityScale = 1;
        Host.Step();
        // With gravity on, one step already lifts it above 0.2, so the hop starts at once; x stays
        // at 5 until it is visible.
        Assert.True(ad.transform.position.y > 0.2f);
        Assert.Equal(5, ad.transform.position.x);

        ad.SendMessage("OnBecameVisible");
        Host.Run(1f);
        Assert.Equal(1, ad.transform.position.x, 1);
        Host.Run(2f);
        // Still alive 3 s after becoming visible, gone by 3.5 s.
        Assert.True(ad);
        Host.Run(0.5f);
        Assert.False(ad);
    }

    [Fact]
    public void BurgerTimeGrenadeShootsEvery21VisibleTicks()
    {
        MakePlayer();
        burgerTimeGrenade g = Enemy<burgerTimeGrenade>();
        Host.Run(0.5f);
        g.SendMessage("OnBecameVisible");
        for (int shots = 0; shots < 2; shots++)
        {
            // 0.4 s is 20 ticks, so the shot arrives on the 21st, and each shot plays the sound
            // once.
            Host.Run(0.4f);
            Assert.Equal(shots, Count("projectile(Clone)"));
            Host.Step();
            Assert.Equal(shots + 1, Count("projectile(Clone)"));
            Assert.Equal(shots + 1, g.audiosource.playCount);
        }
        // After OnBecameInvisible no more projectiles appear.
        g.SendMessage("OnBecameInvisible");
        Host.Run(1f);
        Assert.Equal(2, Count("projectile(Clone)"));
    }

    [Fact]
    public void SlowpokeStartsWhenThePlayerLandsCarriesAndReleasesThePlayerStepsAndDiesWithItsSound()
    {
        GameObject player = MakePlayer();
        // The kinematic player only moves when something carries it.
        player.GetComponent<Rigidbody2D>().isKinematic = true;
        Slowpoke s = Enemy<Slowpoke>(0);
        s.floor = new GameObject("floor");
        s.floor.transform.SetParent(s.transform);
        Host.Run(0.5f);
        Assert.Equal(0, s.transform.position.x);

        s.SendMessage("OnBecameVisible");
        s.SendMessage("OnCollisionEnter2D", new Collision2D(player));
        Host.Run(1f);
        // One second of riding moves the Slowpoke and the player together by 1.2.
        Assert.Equal(1.2f, s.transform.position.x, 2);
        Assert.Equal(1.2f, player.transform.position.x, 2);
        Assert.True(s.anim.GetBool("isMoving"));

        s.SendMessage("OnCollisionExit2D", new Collision2D(player));
        Host.Run(2f);
        // Leaving the Slowpoke puts the player back under /Character at the spot it was carried
        // to.
        Assert.Equal("Character", player.transform.parent.name);
        Assert.Equal(1.2f, player.transform.position.x, 2);
        Assert.Equal(0, s.audioSlow.playCount);
        // No step sound plays in the 2 s after the exit; the next tick picks one of the two step
        // clips.
        Host.Step();
        Assert.Contains(s.audioSlow.clip, new[] { s.sfx_slowpoke1, s.sfx_slowpoke2 });

        s.SendMessage("OnCollisionEnter2D", new Collision2D(player));
        Hit(s, "PacaneShuriken");
        Host.Step();
        Assert.Same(s.sfx_slowpoke_die, s.dmg_audio.clip);
        // The death clip is set and the damage source has played three times by the step after the
        // hit.
        Assert.Equal(3, s.dmg_audio.playCount);
        Host.Run(2.5f);
        // The Slowpoke is gone 2.5 s later while the player it was carrying survives and is back
        // under /Character.
        Assert.True(s == null);
        Assert.False(player == null);
        Assert.Equal("Character", player.transform.parent.name);
    }

    [Fact]
    public void UltramarFacesThePlayerAndDashesTowardItEvery64VisibleTicks()
    {
        GameObject player = MakePlayer();
        player.GetComponent<Rigidbody2D>().isKinematic = true;
        Ultramar u = Enemy<Ultramar>();
        Host.Run(2f);
        Assert.Equal(5, u.transform.position.x);
        Assert.False(u.GetComponent<SpriteRenderer>().flipX);

        u.SendMessage("OnBecameVisible");
        // Sixty-four visible ticks leave Ultramar in place; the dash begins on the 65th, moving
        // 0.32 in one tick.
        Host.Run(64 * 0.02f);
        Assert.Equal(5, u.transform.position.x);
        Host.Step();
        Assert.Equal(4.68f, u.transform.position.x, 2);
        Host.Run(0.3f);
        // The dash ends exactly at x = 1.8 and plays its sound once.
        Assert.Equal(new Vector3(1.8f, 0, 0), u.transform.position);
        Assert.Equal(1, u.sfx.playCount);

        player.transform.position = new Vector3(9, 0, 0);
        Host.Step();
        // With the player moved to its right, the sprite flips to face it.
        Assert.True(u.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void MinionsChaseWithinTheArenaJumpOffPropsTowardThePlayerAndLaugh()
    {
        GameObject player = MakePlayer();
        _Minions m = Enemy<_Minions>(9.4f);
        Rigidbody2D rb = m.GetComponent<Rigidbody2D>();
        Host.Run(0.2f);
        // Starting at 9.4, the minion is held at or below 9.5 and runs left, laughing once.
        Assert.True(m.transform.position.x <= 9.5f);
        Assert.True(rb.velocity.x < 0);
        Assert.Equal(1, m.hahaha_audio.playCount);

        GameObject prop = Make("prop", 0, 0, typeof(BoxCollider2D));
        prop.layer = LayerMask.NameToLayer("isProps");
        Touch(m.gameObject, prop);
        // Touching a prop with the player not above it gives no jump; with the player at y = 5 the
        // same touch gives an upward speed of 23.
        Assert.Equal(0, rb.velocity.y);
        player.transform.position = new Vector3(0, 5, 0);
        Touch(m.gameObject, prop);
        Assert.Equal(23, rb.velocity.y);
    }

    [Fact]
    public void AShurikenIsConsumedAGrenadeIsNotAndEachHitFlashes()
    {
        MakePlayer();
        foreach (Type type in Enemies)
        {
            Component e = Enemy(type);
            Host.Step();
            int played = e.GetComponent<AudioSource>().playCount;
            GameObject shuriken = Hit(e, "PacaneShuriken"), grenade = Hit(e, "BurgerNade");
            Host.Step();
            Assert.False(shuriken);
            Assert.True(grenade);
            // The shuriken is destroyed and the grenade is left; the two hits together add at
            // least two sounds.
            Assert.True(e.GetComponent<AudioSource>().playCount >= played + 2);
            if (type == typeof(Slowpoke)) continue; // one hit kills it: the death's blinking takes over
            Assert.Equal(Color.red, e.GetComponent<SpriteRenderer>().color);
            Host.Run(0.3f);
            // The red flash clears to white within 0.3 s.
            Assert.Equal(Color.white, e.GetComponent<SpriteRenderer>().color);
            UnityEngine.Object.Destroy(e.gameObject);
        }
    }

    [Fact]
    public void TheDamageIsConfigsWeaponDamageAppliedOnTheNextFixedStep()
    {
        MakePlayer();
        foreach (Type type in Enemies.Where(t => t != typeof(Slowpoke)))
        {
            Component e = Enemy(type);
            Host.Step();
            int hp = HP(e);
            Hit(e, "BurgerNade");
            // The damage lands on the next fixed step; Barney is left out of the before-step
            // check.
            if (type != typeof(Barney)) Assert.Equal(hp, HP(e));
            Host.Step();
            Assert.Equal(hp - Config.Weapon_BurgerGrenade_Damage, HP(e));
            Hit(e, "PacaneShuriken");
            Host.Step();
            // Grenade and shuriken damage come from Config and add up across hits.
            Assert.Equal(hp - Config.Weapon_BurgerGrenade_Damage - Config.Weapon_PacaneShuriken_Damage, HP(e));
            UnityEngine.Object.Destroy(e.gameObject);
        }
    }

    [Fact]
    public void TheDeathPlaysOnceAndTheObjectIsGoneAtItsEnd()
    {
        MakePlayer();
        foreach (Type type in Enemies)
        {
            Component e = Enemy(type);
            Host.Step();
            // The loop relies on seven grenade hits being enough to kill every type.
            for (int i = 0; i < 7; i++) { Hit(e, "BurgerNade"); Host.Step(); }
            GameObject late = Hit(e, "PacaneShuriken");
            Host.Step();
            // A shuriken that lands after death is not consumed, and the object is gone within 5
            // s.
            Assert.True(late);
            Host.Run(5f);
            Assert.False(e);
        }
    }
}
