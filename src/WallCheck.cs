/*
 * Sets the animator's idle flag while this trigger overlaps anything on the Ground layer, and
 * clears it when that contact ends.
 */
using UnityEngine;

public class WallCheck : MonoBehaviour {

    [SerializeField] public Rigidbody2D rb;
    [SerializeField] public Animator animator;


    void OnTriggerStay2D(Collider2D other) {
        if (other.gameObject.layer == LayerMask.NameToLayer("Ground")) {
            animator.SetBool("idle", true);
        }
    }


    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.layer == LayerMask.NameToLayer("Ground")) {
            animator.SetBool("idle", false);
        }
    }
}
