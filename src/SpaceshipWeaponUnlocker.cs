/*
 * Loops a sprite animation and, when the player touches it, turns on the spaceship weapon for good
 * and plays a sound.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SpaceshipWeaponUnlocker : MonoBehaviour
{
    public Sprite[] anim;

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(Anim());
    }

    IEnumerator Anim()
    {
        int i = 0;

        while (true)
        {
            // Index wraps to 0 after the last frame, at 0.1 s per frame.
            GetComponent<SpriteRenderer>().sprite = anim[i]; i++; if (i == anim.Length) i = 0;

            yield return new WaitForSeconds(0.1f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            Config.SpaceshipWeaponActivated = true;

            GetComponent<AudioSource>().Play();

            // Moving the object away instead of destroying it keeps its AudioSource alive while
            // the sound plays.
            transform.position = new Vector2(-5000, -5000);
        }
    }
}
