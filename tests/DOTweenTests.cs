/*
 * Drives the Saw, spiral saw, yarn and icicle components and raw DOTween calls through the
 * StageTest host, advancing simulated time with Host.Run. Each test builds its own objects with
 * Make and then reads back angles, positions, scales, play counts, callbacks and whether the
 * object still exists at chosen moments. The numbers asserted together pin down each tween's
 * speed, duration, loop mode and the moment it destroys its object.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

public class DOTweenTests : StageTest
{
    [Fact]
    public void SawTurnsOnceEvery0_3Seconds()
    {
        GameObject saw = Make("Saw", 0, 0, typeof(Saw));
        Host.Run(0.1f);
        // One turn every 0.3 s is 1200 degrees a second, so 0.1 s gives 120 and 0.14 s gives 168;
        // precision 0 compares the values rounded to whole degrees.
        Assert.Equal(120f, saw.transform.eulerAngles.z, 0);
        Host.Run(0.04f);
        Assert.Equal(168f, saw.transform.eulerAngles.z, 0);
        // The total reaches 30.1 s, or 36120 degrees, which is 100 full turns plus 120; any drift
        // in the period would show up here.
        Host.Run(30f - 0.04f);
        Assert.Equal(120f, saw.transform.eulerAngles.z, 0);
    }

    [Fact]
    public void SpiralSawSlides18TowardTheCentreThenShrinksAndGoes()
    {
        GameObject right = Make("SpiralSaw", 10, 3, typeof(_SpiralSaw));
        GameObject left = Make("SpiralSaw", -10, 3, typeof(_SpiralSaw));
        Host.Run(1f);
        // A nonzero angle after 1 s shows the saw spins while it slides.
        Assert.NotEqual(0f, right.transform.eulerAngles.z, 0);
        Host.Run(1.78f);
        // Each saw has moved 18 units toward and past the centre, so the one starting at 10 ends
        // at -8 and the mirror one ends at 8.
        Assert.Equal(-8f, right.transform.position.x, 2);
        Assert.Equal(8f, left.transform.position.x, 2);
        Assert.True(right);
        Host.Run(0.5f);
        Assert.False(right);
        Assert.False(left);
    }

    [Fact]
    public void ProtectYarnGrowsTo1_5ThenShrinksAndIsDestroyed()
    {
        GameObject yarn = Make("Yarn", 0, 0, typeof(AudioSource), typeof(AudioSource), typeof(ProtectYarn));
        ProtectYarn p = yarn.GetComponent<ProtectYarn>();
        // The two AudioSource components are told apart only by their index in GetComponents.
        p.protectON = yarn.GetComponents<AudioSource>()[0];
        p.protectOFF = yarn.GetComponents<AudioSource>()[1];
        Assert.Equal(0f, yarn.transform.localScale.x);
        Host.Run(1f);
        Assert.Equal(1.5f, yarn.transform.localScale.x, 3);
        Assert.Equal(1, p.protectON.playCount);
        Assert.Equal(0, p.protectOFF.playCount);
        Host.Run(1.2f);
        Assert.Equal(1, p.protectOFF.playCount);
        Host.Run(0.66f);
        Assert.True(yarn);
        // At 2.86 s the yarn has shrunk to near zero but still exists, and it is gone 0.06 s
        // later.
        Assert.Equal(0f, yarn.transform.localScale.x, 1);
        Host.Run(0.06f);
        Assert.False(yarn);
    }

    [Fact]
    public void IcicleFliesToTheFarSideAndIsDestroyed()
    {
        GameObject fromLeft = Make("Icicle", -9, 9, typeof(SpriteRenderer), typeof(_Icicle));
        GameObject fromRight = Make("Icicle", 9, 9, typeof(SpriteRenderer), typeof(_Icicle));
        Host.Run(2.98f);
        // Both icicles cross about 53 to 54 units in under 3 s, each toward the side opposite its
        // start.
        Assert.InRange(fromLeft.transform.position.x, 44f, 45f);
        Assert.InRange(fromRight.transform.position.x, -45f, -44f);
        Assert.False(fromLeft.GetComponent<SpriteRenderer>().flipX);
        Assert.True(fromRight.GetComponent<SpriteRenderer>().flipX);
        Host.Run(0.06f);
        Assert.False(fromLeft);
        Assert.False(fromRight);
    }

    [Fact]
    public void LoopsYoyoBackIncrementOnAndCompleteOnceAfterTheLast()
    {
        Transform yoyo = Make("Yoyo", 0, 0).transform, incremental = Make("Incremental", 0, 0).transform;
        int completed = 0;
        yoyo.DOMoveX(1f, 0.2f).SetEase(Ease.Linear).SetLoops(3, LoopType.Yoyo).OnComplete(() => completed++);
        incremental.DOMoveY(1f, 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        Host.Run(0.3f);
        // Loops last 0.2 s each, so at 0.3 s the yoyo is halfway back through its second loop (1 -
        // 0.5) and the incremental tween is halfway through its second step (1 + 0.5).
        Assert.Equal(0.5f, yoyo.position.x, 3);
        Assert.Equal(1.5f, incremental.position.y, 3);
        Host.Run(0.1f);
        Assert.Equal(0f, yoyo.position.x, 3);
        Host.Run(0.1f);
        Assert.Equal(0.5f, yoyo.position.x, 3);
        Assert.Equal(0, completed);
        Host.Run(0.1f);
        // The third loop runs forward again and ends at 1 at 0.6 s; OnComplete fires once, at this
        // moment only.
        Assert.Equal(1f, yoyo.position.x, 3);
        Assert.Equal(1, completed);
        Host.Run(1f);
        Assert.Equal(1, completed);
        // At 1.6 s, eight loops of +1 each have passed, so the infinite incremental tween sits at
        // 8.
        Assert.Equal(8f, incremental.position.y, 3);
    }

    [Fact]
    public void KilledTweenNeitherCompletesNorMovesAgainAndDelayTakesTheStartLate()
    {
        Transform killed = Make("Killed", 0, 0).transform, late = Make("Late", 0, 0).transform;
        bool completed = false;
        killed.DOMoveX(10f, 1f).SetEase(Ease.Linear).OnComplete(() => completed = true);
        late.DOMoveX(2f, 0.2f).SetDelay(0.5f).SetEase(Ease.Linear);
        Host.Run(0.4f);
        killed.DOKill();
        // The move by hand happens during the 0.5 s delay, before the late tween has started.
        late.position = new Vector3(1, 0, 0);
        float x = killed.position.x;
        Host.Run(1f);
        // Killed at 0.4 s (x = 4 on the linear path), the tween neither moves the object nor runs
        // its OnComplete.
        Assert.Equal(x, killed.position.x);
        Assert.False(completed);
        Assert.Equal(2f, late.position.x, 3);
    }
}
