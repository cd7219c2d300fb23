/*
 * Tracks contact with the Ground or GroundSpecial layers through a trigger and resets the shared
 * jump and air-dash flags in Movement and AirDash.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    public static bool isGrounded;
    void OnTriggerStay2D(Collider2D obj)
    {
        if (obj.gameObject.layer == LayerMask.NameToLayer("Ground") || obj.gameObject.layer == LayerMask.NameToLayer("GroundSpecial"))
        {
            isGrounded = true;
            Movement.alreadyJumpedOnce = false;
            Movement.canJump = true;
            AirDash.available = false;
        }
    }
    void OnTriggerExit2D(Collider2D obj)
    {
        // While Movement.isRolling is true, leaving the ground keeps isGrounded and canJump
        // unchanged.
        if (!Movement.isRolling)
        {
            if (obj.gameObject.layer == LayerMask.NameToLayer("Ground") || obj.gameObject.layer == LayerMask.NameToLayer("GroundSpecial"))
            {
                isGrounded = false;
                Movement.canJump = false;
            }
        }
    }
}
