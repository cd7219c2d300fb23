/*
 * Tests for three pickups that react to the player's touch: a coin, three keys that open a door,
 * and a switch. Each test builds its objects with Make, lets one Host.Step pass, and then checks
 * the static Config and KeyDoor counters along with the objects' later motion, sounds and sprites.
 */
using UnityEngine;
using Xunit;

public class CoinKeysSwitchTests : StageTest
{
    [Fact]
    public void CoinCountsOnceFadesItsLightAndGoes()
    {
        GameObject player = MakePlayer();
        GameObject coin = Make("Coin", 2, 0, typeof(AudioSource), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(UnityEngine.Experimental.Rendering.Universal.Light2D), typeof(Coin));
        coin.GetComponent<Rigidbody2D>().isKinematic = true;
        Host.Step();

        Touch(coin, player);
        Assert.Equal(1, Config.Coin);
        Assert.True(Config.fnc_UpdateCoin);
        Assert.True(coin.GetComponent<AudioSource>().playCount == 1);
        // On the next step the coin loses its collider and rigidbody, and its light is at 1.35.
        // Within a second the light is out and the coin has been moved to x 30000.
        Host.Step();
        Assert.Null(coin.GetComponent<CircleCollider2D>());
        Assert.Null(coin.GetComponent<Rigidbody2D>());
        Assert.Equal(1.35f, coin.GetComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>().intensity, 3);

        Host.Run(1f);
        Assert.True(coin.GetComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>().intensity <= 0);
        Assert.Equal(30000, coin.transform.position.x);
    }

    [Fact]
    public void ThreeKeysOpenDoorOneAndEachKeyCountsOnce()
    {
        GameObject player = MakePlayer();
        GameObject door = Make("Door", 5, 1);
        KeyDoor keyDoor = Make("KeyDoor", 0, 0, typeof(AudioSource), typeof(KeyDoor)).GetComponent<KeyDoor>();
        keyDoor.door = door;
        keyDoor.doorSlideSfx = keyDoor.GetComponent<AudioSource>();
        keyDoor.sfx_doorSlide = new AudioClip("slide");
        keyDoor.sfx_doorCompleted = new AudioClip("done");
        GameObject[] keys = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            keys[i] = Make("Key" + i, i, 0, typeof(AudioSource), typeof(BoxCollider2D), typeof(KeyDoorSwitch));
            keys[i].GetComponent<KeyDoorSwitch>().keyDoorSfx = keys[i].GetComponent<AudioSource>();
        }
        // A stale count of 7 is set before the first step, so that step must reset KeyCount to 0.
        KeyDoor.KeyCount = 7;
        Host.Step();
        Assert.Equal(0, KeyDoor.KeyCount);

        Touch(keys[0], player);
        // A second touch of the same key does not add to the count.
        Touch(keys[0], player);
        Assert.Equal(1, KeyDoor.KeyCount);
        Touch(keys[1], player);
        Touch(keys[2], player);
        Assert.Equal(3, KeyDoor.KeyCount);
        Host.Run(2.1f);
        // The first key is destroyed by 2.1 s. By 6.1 s the door has risen from y 1 to 5, and its
        // slide source has been given the completed clip.
        Assert.False(keys[0]);
        Host.Run(4f);
        Assert.Equal(5f, door.transform.position.y, 1);
        Assert.Same(keyDoor.sfx_doorCompleted, keyDoor.doorSlideSfx.clip);
    }

    [Fact]
    public void SwitchTogglesBouncesAndIgnoresQuickRetouch()
    {
        GameObject player = MakePlayer();
        GameObject sw = Make("Switch", 0, 2, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Switch));
        Switch s = sw.GetComponent<Switch>();
        s.goingON = sw.AddComponent<AudioSource>();
        s.goingOFF = sw.AddComponent<AudioSource>();
        s.switch_state_on = new Sprite("on");
        s.switch_state_off = new Sprite("off");
        Host.Step();

        Touch(sw, player);
        Assert.True(Config.SwitchState);
        Assert.Equal(1, s.goingON.playCount);
        Host.Run(0.1f);
        // The switch bounces up from y 2 to 2.2. A touch during the bounce leaves it on, and by
        // 0.4 s it is back at y 2 showing the on sprite.
        Assert.Equal(2.2f, sw.transform.position.y, 2);
        Touch(sw, player);
        Assert.True(Config.SwitchState);
        Host.Run(0.3f);
        Assert.Equal(2f, sw.transform.position.y, 3);
        Assert.Same(s.switch_state_on, sw.GetComponent<SpriteRenderer>().sprite);

        // Once the bounce is over, a touch turns the switch off and plays the off sound once. The
        // off sprite shows after the next step.
        Touch(sw, player);
        Assert.False(Config.SwitchState);
        Assert.Equal(1, s.goingOFF.playCount);
        Host.Step();
        Assert.Same(s.switch_state_off, sw.GetComponent<SpriteRenderer>().sprite);
    }
}
