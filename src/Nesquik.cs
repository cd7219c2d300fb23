/*
 * Respawning pickup that bobs in place. On touch it shows the Spawn object, plays a sound, makes
 * AirDash available again and gives a short gamepad rumble. It then hides its sprite for about 2.6
 * s and becomes collectable again.
 */
using System.Collections;
using UnityEngine;

public class Nesquik : MonoBehaviour
{
    ///// CONFIG /////

    public bool alreadyGot;
    public GameObject Spawn;
    public AudioSource audioPacane;

    void Start()
    {
        StartCoroutine(Move());
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // This is a Stay callback, so a player who is still standing here when the pickup returns
        // collects it again.
        if (other.gameObject.tag == "Player" && !alreadyGot)
        {
            StartCoroutine(WaitForRespawn());
            alreadyGot = true;
        }
    }

    IEnumerator Move()
    {
        float positionY = transform.position.y;

        while (true)
        {
            // The pickup climbs 0.01 every 0.05 s until it is 0.2 above its start, about 20 steps
            // or 1 s, then sinks back the same way. Writing a Vector2 also sets z to 0.
            while(transform.position.y < positionY + 0.2f)
            {
                transform.position = new Vector2(transform.position.x, transform.position.y + 0.01f);

                yield return new WaitForSeconds(0.05f);
            }
            while(transform.position.y > positionY)
            {
                transform.position = new Vector2(transform.position.x, transform.position.y - 0.01f);

                yield return new WaitForSeconds(0.05f);
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator WaitForRespawn()
    {
        Spawn.SetActive(true);
        audioPacane.Play();
        AirDash.available = true;
        // Only the alpha is cleared and the collider stays active, so alreadyGot is the only thing
        // that stops repeat pickups.
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        // Gamepad one rumbles at a quarter of full strength on both motors for 0.1 s.
        XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0.25f, 0.25f);
        yield return new WaitForSeconds(0.1f);
        XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0f, 0f);
        yield return new WaitForSeconds(2.5f);
        Spawn.SetActive(false);
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        alreadyGot = false;
        yield return null;
    }
}
