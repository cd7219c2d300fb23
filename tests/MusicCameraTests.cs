/*
 * Covers the music swappers and the camera: MusicSwapper and DuoMusicSwapper are triggered by a
 * player touch and read back from the AudioSource state and a background tint, and CameraFollow is
 * checked for following, shaking on a projectile spawn and settling back. The static flags
 * MusicLoop.needRetrigger and CameraFollow.ShakeCamera are read and set directly.
 */
using UnityEngine;
using Xunit;

public class MusicCameraTests : StageTest
{
    [Fact]
    public void MusicSwapperGivesMusicLoopANewIntroThenLoopsTheNewClip()
    {
        GameObject player = MakePlayer();
        GameObject music = Make("GameMusic", 0, 0, typeof(AudioSource), typeof(MusicLoop));
        AudioSource source = music.GetComponent<AudioSource>();
        AudioClip oldLoop = source.clip = new AudioClip("old loop", 3f);
        music.GetComponent<MusicLoop>().musicStart = new AudioClip("old intro", 1f);
        MusicSwapper swapper = Make("Swapper", 5, 0, typeof(BoxCollider2D), typeof(MusicSwapper)).GetComponent<MusicSwapper>();
        swapper.newIntroToPlay = new AudioClip("new intro", 2f);
        swapper.newLoopToPlay = new AudioClip("new loop", 4f);
        Host.Run(1.1f);
        // After the 1 s intro, the old loop clip plays looping.
        Assert.True(source.isPlaying && source.loop);
        Assert.Same(oldLoop, source.clip);

        Touch(swapper.gameObject, player);
        Host.Step();
        Assert.False(MusicLoop.needRetrigger);
        Assert.False(source.isPlaying);
        // The touch stops the loop and plays the new intro as a one-shot.
        Assert.Same(swapper.newIntroToPlay, source.lastOneShot);
        Host.Run(2f);
        Assert.True(source.isPlaying && source.loop);
        // Once the 2 s new intro is over, the new loop clip is playing looping.
        Assert.Same(swapper.newLoopToPlay, source.clip);
    }

    [Fact]
    public void DuoMusicSwapperFocusesRetroOrMetal()
    {
        GameObject player = MakePlayer();
        AudioSource retro = Make("GameMusic", 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
        AudioSource metal = Make("GameMusic2", 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
        // The background is placed at /Globals/StageBackground/W1 so DuoMusicSwapper can tint it.
        GameObject background = Make("W1", 0, 0, typeof(SpriteRenderer));
        GameObject stage = Make("StageBackground", 0, 0);
        stage.transform.SetParent(Make("Globals", 0, 0).transform);
        background.transform.SetParent(stage.transform);
        DuoMusicSwapper toMetal = Make("ToMetal", 0, 0, typeof(DuoMusicSwapper)).GetComponent<DuoMusicSwapper>();
        toMetal.musicToFocus = DuoMusicSwapper.MusicToFocus.Metal;
        // This swapper keeps the default musicToFocus, which the assertions treat as Retro.
        GameObject toRetro = Make("ToRetro", 0, 0, typeof(DuoMusicSwapper));

        Touch(toMetal.gameObject, player);
        // The focused track gets 0.64 and the other 0; focusing Metal tints the background red and
        // Retro sets it back to white.
        Assert.Equal((0f, 0.64f), (retro.volume, metal.volume));
        Assert.Equal(Color.red, background.GetComponent<SpriteRenderer>().color);
        Touch(toRetro, player);
        Assert.Equal((0.64f, 0f), (retro.volume, metal.volume));
        Assert.Equal(Color.white, background.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void CameraShakesWhenAProjectileSpawnsSettlesBackAndStaysStillWithoutCameraFollow()
    {
        GameObject player = MakePlayer(3, 2);
        player.GetComponent<Rigidbody2D>().isKinematic = true;
        GameObject camera = Make("Main Camera", 3, 2, typeof(CameraFollow));
        camera.transform.SetParent(player.transform.parent);
        // The camera is moved away so the next step shows it being pulled back to the player at
        // (3, 2).
        camera.transform.position = new Vector3(0, 0, -10);
        GameObject projectile = Host.Prefab("_Projectile");
        // The projectile is disabled so that only its spawn, seen by CameraFollow, matters here.
        projectile.AddComponent<_Projectile>().disabled = true;
        Host.Step();
        Assert.Equal(new Vector3(3, 2, -10), camera.transform.position);

        Object.Instantiate(projectile, new Vector3(20, 20, 0), Quaternion.identity);
        Host.Step();
        Assert.True(CameraFollow.ShakeCamera);
        Vector3 shaken = camera.transform.position - new Vector3(3, 2, -10);
        // The shake offsets the camera by no more than 0.1 on each axis, and not by zero.
        Assert.True(shaken != Vector3.zero && Mathf.Abs(shaken.x) <= 0.1f && Mathf.Abs(shaken.y) <= 0.1f);
        Host.Run(0.3f);
        Assert.False(CameraFollow.ShakeCamera);
        Host.Step();
        // Within 0.3 s the shake flag clears, and one step later the camera is exactly back on the
        // player.
        Assert.Equal(new Vector3(3, 2, -10), camera.transform.position);

        Object.Destroy(camera.GetComponent<CameraFollow>());
        Host.Step();
        player.transform.position = new Vector3(8, 8, 0);
        CameraFollow.ShakeCamera = true;
        Host.Run(0.5f);
        // With CameraFollow removed, neither a player move nor a set shake flag moves the camera.
        Assert.Equal(new Vector3(3, 2, -10), camera.transform.position);
    }
}
