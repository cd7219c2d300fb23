using UnityEngine;
using Xunit;

// One scene for the whole run: tests go one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a new empty scene with the game's shared state at its start values.</summary>
public abstract class StageTest
{
    protected StageTest()
    {
        Host.Reset();
        Config.Character = null; Config.Health = 3; Config.Coin = 0; Config.SwitchState = false; Config.antiGravity = false;
        Config.GetDamaged = Config.fnc_GetDamaged = Config.fnc_UpdateCoin = Config.fnc_UpdateHealth = false;
        Config.SpaceshipWeaponActivated = Config.WeaponActivated = Config.levelCompleted = false; Config.canPause = true;
        Movement.haveControl = Movement.canMove = Movement.canRoll = true; Movement.facingDirection = 1;
        Movement.isRolling = Movement.isJumping = Movement.canJump = Movement.alreadyJumpedOnce = false;
        AirDash.available = CraneClaw.activated = false;
        CameraFollow.ShakeCamera = false; MusicLoop.needRetrigger = false;
        Cindzy_core.bossHP = 250; DarkMoony_core.bossHP = 350; Cindzy_core.isAttacking = DarkMoony_core.isAttacking = false;
    }

    /// <summary>The player: tagged Player under the root /Character, with Config, Rigidbody2D, Animator, SpriteRenderer and BoxCollider2D.</summary>
    protected static GameObject MakePlayer(float x = 0, float y = 0)
    {
        GameObject root = new GameObject("Character");
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.transform.SetParent(root.transform);
        player.transform.position = new Vector3(x, y, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Config>();
        return player;
    }

    /// <summary>An object of the scene with the given components, at (x, y).</summary>
    protected static GameObject Make(string name, float x, float y, params System.Type[] components)
    {
        GameObject g = new GameObject(name, components);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>The host's trigger message: other touches target.</summary>
    protected static void Touch(GameObject target, GameObject other, string message = "OnTriggerEnter2D") =>
        target.SendMessage(message, other.GetComponent<Collider2D>());
}
