/*
 * A spaceship shot. It plays its sound, pushes itself for 40 physics steps, then destroys itself.
 * It dies sooner on touching the Ground layer or a Brick-tagged object, and it swaps between two
 * sprites every 0.06 s.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SpaceshipBullet : MonoBehaviour
{
    private float moveSpeed = 0.42f;

    public static float laserSpeed = 20f;

    public Sprite frame1;
    public Sprite frame2;

    public AudioSource audioDoom;

    public int timeParcoured;

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(Shoot());

        StartCoroutine(Animation());
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Ground") || other.gameObject.tag == "Brick")
        {
            Destroy(gameObject);
        }
    }

    IEnumerator Shoot()
    {
        audioDoom.Play();

        // The heading is read once at spawn, so later turns of the ship do not steer the shot.
        float direction = Movement.facingDirection;

        while (timeParcoured < 40)
        {
            if (direction == 1)
            {
                // An impulse is added every step, so speed keeps rising: 40 impulses of 0.42 sum
                // to 16.8.
                GetComponent<Rigidbody2D>().AddForce(Vector3.Normalize(transform.right) * moveSpeed, ForceMode2D.Impulse);
            }

            else
            {
                GetComponent<Rigidbody2D>().AddForce(Vector3.Normalize(-transform.right) * moveSpeed, ForceMode2D.Impulse);
            }

            timeParcoured++;

            yield return new WaitForFixedUpdate();
        }

        Destroy(gameObject);
    }

    IEnumerator Animation()
    {
        while (true)
        {
            GetComponent<SpriteRenderer>().sprite = frame1;

            yield return new WaitForSeconds(0.06f);

            GetComponent<SpriteRenderer>().sprite = frame2;

            yield return new WaitForSeconds(0.06f);
        }
    }
}
