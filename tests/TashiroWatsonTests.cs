/*
 * Exercises two bosses' attack components and their core controllers by advancing simulated time
 * and checking the results. Helpers build a beam attacker with Beam, Repeat and End child objects,
 * and a bomb attacker that comes with a player and a Bomb prefab. Tests either let a core
 * component drive its attackList, or set the static isAttacking flag and invoke Execute directly.
 * Static values such as isAttacking, bossHP, farther and Config.Health live outside any instance,
 * so each test sets the ones it checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;
using Xunit;

public class TashiroWatsonTests : StageTest
{
    /// <summary>
    /// Creates a sprite-bearing object under the given parent. It supplies the beam parts, and the
    /// camera and TransitionTo objects the death test needs.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject g = new GameObject(name, typeof(SpriteRenderer));
        g.transform.SetParent(parent.transform);
        return g;
    }

    static Watson_atk_Beam MakeWatson(float x)
    {
        Watson_atk_Beam beam = Make("Watson", x, 5, typeof(SpriteRenderer), typeof(AudioSource), typeof(Watson_atk_Beam)).GetComponent<Watson_atk_Beam>();
        beam.sfx = beam.GetComponent<AudioSource>();
        // Repeat and End sit under Beam, so deactivating Beam later hides all three.
        beam.Beam = Child(beam.gameObject, "Beam");
        beam.Repeat = Child(beam.Beam, "Repeat");
        beam.End = Child(beam.Beam, "End");
        beam.Shoot = new Sprite("shoot");
        return beam;
    }

    static Tashiro_atk_BombFest MakeTashiro(float x)
    {
        // The player stands at x = 6, and the bomb test expects the first twelve bombs to land
        // between 1 and 7.5, near that player.
        MakePlayer(6, 0);
        Tashiro_atk_BombFest fest = Make("Tashiro", x, 3, typeof(SpriteRenderer), typeof(Tashiro_atk_BombFest)).GetComponent<Tashiro_atk_BombFest>();
        fest.Bomb = Host.Prefab("Bomb");
        return fest;
    }

    /// <summary>
    /// Collects the x position of every root "Bomb(Clone)" object. The wave check indexes positions
    /// 12 to 21, so it relies on the array keeping creation order.
    /// </summary>
    static float[] BombsX() => SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.name == "Bomb(Clone)").Select(g => g.transform.position.x).ToArray();

    [Fact]
    public void WatsonCoreRunsTheBeamAgainAfterItEnds()
    {
        Watson_atk_Beam beam = MakeWatson(-9);
        beam.gameObject.AddComponent<Watson_core>().attackList = new MonoBehaviour[] { beam };
        // Within 0.6 s the core has started the beam once (one sound). By 4.2 s in total it has
        // started it a second time.
        Host.Run(0.6f);
        Assert.True(Watson_core.isAttacking);
        Assert.Equal(1, beam.sfx.playCount);
        Host.Run(3.6f);
        Assert.Equal(2, beam.sfx.playCount);
    }

    [Theory]
    [InlineData(-3f)]
    [InlineData(4f)]
    public void BeamStretchesSweepsOffAndTheAttackerGoesToItsCorner(float x)
    {
        Watson_atk_Beam beam = MakeWatson(x);
        // The expected values mirror by side. For x = 4: Repeat scale -60, End at -58.9, final
        // position (9, 9). For x = -3: 60, 58.9 and (-9, 9).
        float side = Mathf.Sign(x);
        Host.Step();
        // No core component exists here, so the flag is set and Execute is invoked by hand.
        Watson_core.isAttacking = true;
        beam.Invoke("Execute", 0);
        Host.Run(1.85f);
        Assert.Equal(-side * 60, beam.Repeat.transform.localScale.x);
        Assert.Equal(-side * 58.9f, beam.End.transform.localPosition.x, 3);
        Assert.Same(beam.Shoot, beam.Beam.GetComponent<SpriteRenderer>().sprite);
        Assert.True(Watson_core.isAttacking);
        // After the extra 1.2 s the attack has ended: the flag is cleared, Beam is hidden and the
        // gamepad motor is back at 0.
        Host.Run(1.2f);
        Assert.False(Watson_core.isAttacking);
        Assert.False(beam.Beam.activeSelf);
        Assert.Equal(new Vector3(side * 9, 9, 0), beam.transform.position);
        Assert.Equal(0f, GamePad.LeftMotor);
    }

    [Fact]
    public void TashiroCoreAttacksTakesHitsAndShowsKilledBossAtDeath()
    {
        Tashiro_atk_BombFest fest = MakeTashiro(5);
        Tashiro_core core = fest.gameObject.AddComponent<Tashiro_core>();
        core.attackList = new MonoBehaviour[] { fest };
        core.KilledBoss = new GameObject("Killed");
        core.KilledBoss.SetActive(false);
        GameObject shuriken = Make("Shuriken", 5, 3, typeof(BoxCollider2D));
        shuriken.tag = "PacaneShuriken";
        GameObject nade = Make("Nade", 5, 3, typeof(BoxCollider2D));
        nade.tag = "BurgerNade";
        Host.Run(0.6f);
        Assert.True(Tashiro_core.isAttacking);
        Assert.Single(BombsX());

        Touch(core.gameObject, shuriken);
        Host.Step();
        // A shuriken leaves HP at 249 and is destroyed. The nade then costs 3 HP and survives the
        // hit.
        Assert.Equal(249, Tashiro_core.bossHP);
        Assert.False(shuriken);
        Assert.Equal(Color.red, core.GetComponent<SpriteRenderer>().color);
        Touch(core.gameObject, nade);
        Host.Step();
        Assert.Equal(246, Tashiro_core.bossHP);
        Assert.True(nade);

        // With HP at 3, the next nade hit reaches zero. KilledBoss then appears at the boss
        // position (5, 3), and the core is destroyed.
        Tashiro_core.bossHP = 3;
        Touch(core.gameObject, nade);
        Host.Step();
        Assert.True(core.KilledBoss.activeSelf);
        Assert.Equal(new Vector3(5, 3, 0), core.KilledBoss.transform.position);
        Assert.False(core);
    }

    [Theory]
    [InlineData(5f)]
    [InlineData(-5f)]
    public void BombFestDropsTwelveNearThePlayerThenAWaveFromTheBossSide(float x)
    {
        Tashiro_atk_BombFest fest = MakeTashiro(x);
        Host.Step();
        Tashiro_core.isAttacking = true;
        fest.Invoke("Execute", 0);
        Host.Run(6.8f);
        float[] bombs = BombsX();
        Assert.Equal(12, bombs.Length);
        Assert.All(bombs, b => Assert.InRange(b, 1f, 7.5f));
        Host.Run(1.4f);
        bombs = BombsX();
        Assert.Equal(22, bombs.Length);
        // For x = 5 the wave runs 8, 6.5, 5 … -5.5, starting from the boss side. For x = -5 every
        // value is negated.
        for (int i = 0; i < 10; i++) Assert.Equal(Mathf.Sign(x) * (8 - 1.5f * i), bombs[12 + i]);
        Assert.True(Tashiro_core.isAttacking);
        Host.Run(2.6f);
        Assert.False(Tashiro_core.isAttacking);
    }

    [Fact]
    public void TashiroKilledFreezesThePlayerAndLoadsTheWorldMap()
    {
        GameObject player = MakePlayer(0, 0);
        Child(player.transform.parent.gameObject, "Main Camera").AddComponent<CameraFollow>();
        Child(Make("Globals", 0, 0), "TransitionTo");
        GameObject killed = Make("Killed", 4, 2, typeof(SpriteRenderer), typeof(AudioSource), typeof(_TashiroKilled));
        killed.SetActive(false);
        _TashiroKilled k = killed.GetComponent<_TashiroKilled>();
        k.chialage = k.kirbymusic = k.herewego = killed.GetComponent<AudioSource>();
        // Both values are set so the test can see them reset once the object is enabled: farther
        // goes to false and Health to 3.
        Tashiro_core.farther = true;
        Config.Health = 1;
        killed.SetActive(true);
        Host.Step();
        Assert.False(Tashiro_core.farther);
        Assert.False(Movement.haveControl);
        Assert.Equal(3, Config.Health);
        Host.Run(5f);
        Assert.True(killed.transform.position.y < -5);
        // After 12.2 s in total, herewego has played three times and the world map scene is
        // active.
        Host.Run(7.2f);
        Assert.Equal(3, k.herewego.playCount);
        Assert.Equal("Scenes/Adventure/World Map", SceneManager.GetActiveScene().name);
    }
}
