/*
 * Moves the player between two linked doors. When the player stands in either door's trigger, is
 * grounded, is not rolling and holds up, a coroutine walks the character to that door and plays
 * the open and close frames and sounds. It then moves the character to the other door and plays
 * the same frames there. The static inAnimation flag is shared by every door and stops any door
 * from starting a second sequence until the first one ends. For the whole run the player has no
 * control, starts with zero velocity and cannot pause.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class DoorTeleport : MonoBehaviour
{
    public GameObject doorSource;
    public GameObject doorDestination;
    private GameObject doorToUse;
    private GameObject doorToFinish;
    public static bool fcn_enterDoor;
    public static bool inAnimation;

    public Sprite door_0, door_1, door_2, door_back;
    public AudioSource audioDoor;
    public AudioClip sfx_open, sfx_move, sfx_close;

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 0, 1, 1);
        Gizmos.DrawLine(doorSource.transform.position, doorDestination.transform.position);
        // Runs in the editor and keeps the first BoxCollider2D on the source door and the second
        // on the destination, so the object needs at least two of them, in that order.
        gameObject.GetComponents<BoxCollider2D>()[0].offset = doorSource.transform.localPosition;
        gameObject.GetComponents<BoxCollider2D>()[1].offset = doorDestination.transform.localPosition;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // A vertical axis above 0.8 means up is held nearly all the way. Because this is a Stay
        // callback, the check repeats every physics step while the player is inside.
        if (other.gameObject.tag == "Player" && !inAnimation && GroundCheck.isGrounded && !Movement.isRolling && Input.GetAxis("Vertical") > 0.8f)
        {
            StartCoroutine(EnterDoor());
        }
    }

    IEnumerator EnterDoor()
    {
        inAnimation = true;
        Movement.haveControl = false;
        Config.Character.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        Config.canPause = false;

        // The door within 2 units of the character is the entry. Anything farther away counts as
        // standing at the destination, so the trip runs in reverse.
        if (Vector2.Distance(Config.Character.transform.position, doorSource.transform.position) < 2)
        {
            doorToUse = doorSource;
            doorToFinish = doorDestination;
        }
        else
        {
            doorToUse = doorDestination;
            doorToFinish = doorSource;
        }

        // The target keeps the character's own height, so the walk closes only the horizontal gap.
        Vector2 doorToUseCoord = new Vector2(doorToUse.transform.position.x, Config.Character.transform.position.y);

        while (Vector2.Distance(Config.Character.transform.position, doorToUseCoord) > 0.05f)
        {
            Config.Character.GetComponent<Animator>().SetBool("isRunning", true);
            // Each fixed step covers 5% of the remaining gap: a gap of 1 unit becomes 0.95, then
            // 0.9025, easing in until it is within 0.05.
            Config.Character.transform.position = Vector2.Lerp(Config.Character.transform.position, doorToUseCoord, 0.05f);
            yield return new WaitForFixedUpdate();
        }

        Config.Character.GetComponent<Animator>().SetBool("isRunning", false);

        audioDoor.clip = sfx_open;
        audioDoor.Play();
        doorToUse.GetComponent<SpriteRenderer>().sprite = door_1;
        yield return new WaitForSeconds(0.1f);
        doorToUse.GetComponent<SpriteRenderer>().sprite = door_2;
        yield return new WaitForSeconds(0.3f);
        // The entry door goes up to sorting order 2 before it closes. It returns to 0 only after
        // the character has moved to the other door.
        doorToUse.GetComponent<SpriteRenderer>().sortingOrder = 2;
        yield return new WaitForSeconds(0.3f);

        audioDoor.clip = sfx_close;
        audioDoor.Play();
        doorToUse.GetComponent<SpriteRenderer>().sprite = door_1;
        yield return new WaitForSeconds(0.1f);
        doorToUse.GetComponent<SpriteRenderer>().sprite = door_0;
        yield return new WaitForSeconds(0.5f);

        // The character jumps to the other door after the entry door has fully closed, 1.3 s of
        // waits after the walk ends.
        Config.Character.transform.position = doorToFinish.transform.position;

        audioDoor.clip = sfx_open;
        audioDoor.Play();
        doorToFinish.GetComponent<SpriteRenderer>().sortingOrder = 2;
        yield return new WaitForSeconds(0.4f);
        doorToUse.GetComponent<SpriteRenderer>().sortingOrder = 0;

        doorToFinish.GetComponent<SpriteRenderer>().sprite = door_1;
        yield return new WaitForSeconds(0.1f);
        doorToFinish.GetComponent<SpriteRenderer>().sprite = door_2;
        yield return new WaitForSeconds(0.3f);
        doorToFinish.GetComponent<SpriteRenderer>().sortingOrder = 0;
        yield return new WaitForSeconds(0.3f);

        audioDoor.clip = sfx_close;
        audioDoor.Play();
        doorToFinish.GetComponent<SpriteRenderer>().sprite = door_1;
        yield return new WaitForSeconds(0.1f);
        doorToFinish.GetComponent<SpriteRenderer>().sprite = door_0;
        yield return new WaitForSeconds(0.2f);
        // Control and pausing come back only at the end, after 2.7 s of waits in total plus the
        // walk.
        inAnimation = false;
        Movement.haveControl = true;
        Config.canPause = true;

        yield return null;
    }
}
