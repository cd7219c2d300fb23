/*
 * Moves a spike pillar's first child, Repeat, out along the pillar's axis and back, over and over.
 * In the editor, OnDrawGizmos sizes Repeat's sprite and collider to PillarLength, puts the
 * grandchild Bottom at its end and rotates the pillar to Direction. Start caches both children and
 * runs Hit, which waits TimeOffset, then loops: push, hold 0.75 s, pull back, optionally rumble
 * and sound, rest. FixedUpdate switches Repeat's collider off while the character is more than 1.5
 * units past the pillar's origin on one side, and visibility toggles PlaySound.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SpikePillar : MonoBehaviour
{
    /// <summary>
    /// Delay before the first cycle, so otherwise equal pillars can run out of step.
    /// </summary>
    [Range(0, 10)]
    public float TimeOffset;

    /// <summary>
    /// Height in units of Repeat's sprite and collider, and the local y that Repeat climbs to in
    /// Hit.
    /// </summary>
    [Range(1, 20)]
    public float PillarLength = 5;

    /// <summary>
    /// Overwritten by OnBecameVisible and OnBecameInvisible, so the pillar's on-screen state
    /// decides whether a cycle rumbles and plays sound.
    /// </summary>
    public bool PlaySound;

    private GameObject Repeat;
    private GameObject Bottom;

    public enum Direction
    {
        Up,
        Down,
        Left,
        Right
    };

    public Direction direction;

    // Start is called before the first frame update
    private void Start()
    {
        Repeat = transform.GetChild(0).gameObject;

        Bottom = transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;

        StartCoroutine(Hit());
    }

    private void FixedUpdate()
    {
        // The side that disables the collider depends on direction: above for Down, below for Up,
        // right for Left, left for Right.
        if (direction == Direction.Down)
        {
            if ((Config.Character.transform.position.y > transform.position.y + 1.5f))
            {
                transform.Find("Repeat").GetComponent<BoxCollider2D>().enabled = false;
            }

            else
            {
                transform.Find("Repeat").GetComponent<BoxCollider2D>().enabled = true;
            }

            return;
        }

        else if (direction == Direction.Up)
        {
            if ((Config.Character.transform.position.y < transform.position.y - 1.5f))
            {
                transform.Find("Repeat").GetComponent<BoxCollider2D>().enabled = false;
            }

            else
            {
                transform.Find("Repeat").GetComponent<BoxCollider2D>().enabled = true;
            }

            return;
        }

        else if (direction == Direction.Left)
        {
            if ((Config.Character.transform.position.x > transform.position.x + 1.5f))
            {
                transform.Find("Repeat").GetComponent<BoxCollider2D>().enabled = false;
            }

            else
            {
                transform.Find("Repeat").GetComponent<BoxCollider2D>().enabled = true;
            }

            return;
        }

        else if (direction == Direction.Right)
        {
            if ((Config.Character.transform.position.x < transform.position.x - 1.5f))
            {
                transform.Find("Repeat").GetComponent<BoxCollider2D>().enabled = false;
            }

            else
            {
                transform.Find("Repeat").GetComponent<BoxCollider2D>().enabled = true;
            }

            return;
        }
    }

    private void OnBecameInvisible()
    {
        PlaySound = false;
    }

    private void OnBecameVisible()
    {
        PlaySound = true;
    }

    /// <summary>
    /// Runs in the editor, so changes to PillarLength or direction show without play mode; the
    /// children are fetched again because Start has not run there.
    /// </summary>
    private void OnDrawGizmos()
    {
        Repeat = transform.GetChild(0).gameObject;

        Bottom = transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;

        // Repeat
        Repeat.GetComponent<SpriteRenderer>().size = new Vector2(Repeat.GetComponent<SpriteRenderer>().size.x, PillarLength);
        Repeat.GetComponent<BoxCollider2D>().size = new Vector2(Repeat.GetComponent<BoxCollider2D>().size.x, PillarLength);
        // Half-height offset makes the collider span from Repeat's origin down to -PillarLength,
        // where Bottom is placed.
        Repeat.GetComponent<BoxCollider2D>().offset = new Vector2(Repeat.GetComponent<BoxCollider2D>().offset.x, -PillarLength / 2);

        // Bottom
        Bottom.transform.localPosition = new Vector2(Bottom.transform.localPosition.x, -PillarLength);

        // Rotation
        if (direction == Direction.Down)
        {
            // Each angle turns the pillar's local down axis toward the named side: 0 down, 180 up,
            // 270 left, 90 right.
            transform.localRotation = Quaternion.Euler(0, 0, 0);
            return;
        }

        else if (direction == Direction.Up)
        {
            transform.localRotation = Quaternion.Euler(0, 0, 180);
            return;
        }

        else if (direction == Direction.Left)
        {
            transform.localRotation = Quaternion.Euler(0, 0, 270);
            return;
        }

        else if (direction == Direction.Right)
        {
            transform.localRotation = Quaternion.Euler(0, 0, 90);
            return;
        }
    }

    /// <summary>
    /// The world step per direction (+y, -y, +x, -x) is the one that, under the rotation
    /// OnDrawGizmos sets, moves Repeat along its local +y, so every branch can test
    /// localPosition.y.
    /// </summary>
    IEnumerator Hit()
    {
        yield return new WaitForSeconds(TimeOffset);

        while (true)
        {
            if (direction == Direction.Down)
            {
                // Example: with PillarLength 5 and Repeat at local y 0, the push takes about 50
                // steps of 0.1, and the return about 9 steps of 0.5 down to 0.5.
                while (Repeat.transform.localPosition.y < PillarLength)
                {
                    Repeat.transform.position = new Vector2(Repeat.transform.position.x, Repeat.transform.position.y + 0.1f);

                    yield return new WaitForFixedUpdate();
                }

                yield return new WaitForSeconds(0.75f);

                while (Repeat.transform.localPosition.y > 0.5f)
                {
                    Repeat.transform.position = new Vector2(Repeat.transform.position.x, Repeat.transform.position.y - 0.5f);

                    yield return new WaitForFixedUpdate();
                }
            }

            else if (direction == Direction.Up)
            {
                while (Repeat.transform.localPosition.y < PillarLength)
                {
                    Repeat.transform.position = new Vector2(Repeat.transform.position.x, Repeat.transform.position.y - 0.1f);

                    yield return new WaitForFixedUpdate();
                }

                yield return new WaitForSeconds(0.75f);

                while (Repeat.transform.localPosition.y > 0.5f)
                {
                    Repeat.transform.position = new Vector2(Repeat.transform.position.x, Repeat.transform.position.y + 0.5f);

                    yield return new WaitForFixedUpdate();
                }
            }

            else if (direction == Direction.Left)
            {
                while (Repeat.transform.localPosition.y < PillarLength)
                {
                    Repeat.transform.position = new Vector2(Repeat.transform.position.x + 0.1f, Repeat.transform.position.y);

                    yield return new WaitForFixedUpdate();
                }

                yield return new WaitForSeconds(0.75f);

                while (Repeat.transform.localPosition.y > 0.5f)
                {
                    Repeat.transform.position = new Vector2(Repeat.transform.position.x - 0.5f, Repeat.transform.position.y);

                    yield return new WaitForFixedUpdate();
                }
            }

            else if (direction == Direction.Right)
            {
                while (Repeat.transform.localPosition.y < PillarLength)
                {
                    Repeat.transform.position = new Vector2(Repeat.transform.position.x - 0.1f, Repeat.transform.position.y);

                    yield return new WaitForFixedUpdate();
                }

                yield return new WaitForSeconds(0.75f);

                while (Repeat.transform.localPosition.y > 0.5f)
                {
                    Repeat.transform.position = new Vector2(Repeat.transform.position.x + 0.5f, Repeat.transform.position.y);

                    yield return new WaitForFixedUpdate();
                }
            }

            // Rumble and sound happen only while visible, but the reset below runs every cycle, so
            // controller one's motors stop after 0.2 s either way.
            if (PlaySound)
            {
                XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 1f, 1f);

                GetComponent<AudioSource>().Play();
            }

            yield return new WaitForSeconds(0.2f);

            XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0f, 0f);

            // Apart from the moves, each cycle waits 0.75 + 0.2 + 1 = 1.95 s.
            yield return new WaitForSeconds(1f);
        }
    }
}
