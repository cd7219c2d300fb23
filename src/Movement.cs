using UnityEngine;

/// <summary>
/// The player's movement state, shared with the stage scripts that read or stop it.
/// </summary>
public class Movement : MonoBehaviour
{
    [Header("Authorization")]
    public static bool canMove = true;
    public static bool canJump;
    public static bool canRoll = true;
    public static bool haveControl = true;

    [Header("State")]
    public static bool isRolling;
    public static bool isJumping;
    public static bool alreadyJumpedOnce;
    public static float facingDirection = 1;
}
