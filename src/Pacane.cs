/*
 * One-time health pickup that bobs in place. On first touch it shows the Spawn object, plays a
 * sound and gives a short rumble. It then adds one health, sets the flag Config.fnc_UpdateHealth
 * and destroys itself 1 s later.
 */
using System.Collections;
using UnityEngine;

public class Pacane : MonoBehaviour
{
    ///// CONFIG /////

    public bool alreadyGot;
    public GameObject Spawn;
    public AudioSource audioPacane;

    void Start()
    {
        StartCoroutine(Move());
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // alreadyGot stops a second entry from healing again during the 1.1 s before the object is
        // destroyed.
        if (other.gameObject.tag == "Player" && !alreadyGot)
        {
            StartCoroutine(Heal());
            alreadyGot = true;
        }
    }

    IEnumerator Move()
    {
        float positionY = transform.position.y;

        while (true)
        {
            // The pickup climbs 0.01 every 0.05 s until it is 0.2 above its start, then sinks
            // back. Writing a Vector2 also sets z to 0.
            while (transform.position.y < positionY + 0.2f)
            {
                transform.position = new Vector2(transform.position.x, transform.position.y + 0.01f);

                yield return new WaitForSeconds(0.05f);
            }
            while (transform.position.y > positionY)
            {
                transform.position = new Vector2(transform.position.x, transform.position.y - 0.01f);

                yield return new WaitForSeconds(0.05f);
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator Heal()
    {
        Spawn.SetActive(true);
        audioPacane.Play();
        // Clearing the sprite hides the pickup while the rumble and the heal finish.
        GetComponent<SpriteRenderer>().sprite = null;
        XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0.25f, 0.25f);
        yield return new WaitForSeconds(0.1f);
        XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0f, 0f);
        Config.Health++;
        // Health goes up by one before this flag is set.
        Config.fnc_UpdateHealth = true;
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
        yield return null;
    }
}
