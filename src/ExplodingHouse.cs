/*
 * Counts down to an explosion from a randomly tilted object and rumbles player one's gamepad when
 * it enters the play area and when it blows up. Start tilts it and launches Explode, while
 * FixedUpdate watches for entry into the area and runs PlaySound once, guarded by touchedTheFloor.
 * Explode flashes a tint at a shrinking interval, then flashes red quickly, then steps the
 * Explosion sprites, moves the object away and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;


public class ExplodingHouse : MonoBehaviour
{
    public Sprite[] anim;
    public GameObject Explosion;
    public AudioSource poff;
    public AudioSource explode;
    public bool touchedTheFloor;
    
    void Start()
    {
        // With integer arguments the tilt is a whole number of degrees from -180 up to 179.
        transform.Rotate(0, 0, Random.Range(-180, 180));
        StartCoroutine(Explode());
    }

    void FixedUpdate()
    {
        // The area is x strictly between -9 and 9 with y below 7.5.
        if (transform.position.x > -9 && transform.position.x < 9 && transform.position.y < 7.5f && !touchedTheFloor)
        {
            StartCoroutine(PlaySound());
        }
    }

    IEnumerator PlaySound()
    {
        GamePad.SetVibration(PlayerIndex.One, 0.06f, 0.06f);
        // Set before the first yield, so the next physics step already sees it and PlaySound
        // starts only once.
        touchedTheFloor = true;
        poff.Play();
        yield return new WaitForSeconds(0.2f);
        GamePad.SetVibration(PlayerIndex.One, 0, 0);
    }

    IEnumerator Explode()
    {
        float duration = 10f;
        float elapsedTime = 0f;
        float flashInterval = 1f;
        float fullSpeedDuration = 1.5f;
        Color originalColor = GetComponent<SpriteRenderer>().color;
        Color redColor = new Color(1f, 0f, 0f, 1f);

        // The slow phase runs while elapsed is below 8.5, and its interval shrinks after each pair
        // of waits: after the first pair elapsed is 2 and the interval becomes Lerp(1, 0.1,
        // 2/8.5), about 0.79 s.
        while (elapsedTime < duration - fullSpeedDuration)
        {
            // Green and blue fall with time, for example to 0.6 at elapsed 7, so the tint deepens
            // toward red.
            GetComponent<SpriteRenderer>().color = new Color(1, 0.8f-elapsedTime/35, 0.8f- elapsedTime/35, 1f);
            yield return new WaitForSeconds(flashInterval);

            GetComponent<SpriteRenderer>().color = originalColor;
            yield return new WaitForSeconds(flashInterval);

            elapsedTime += flashInterval * 2;
            flashInterval = Mathf.Lerp(1f, 0.1f, elapsedTime / (duration - fullSpeedDuration));
        }

        while (elapsedTime < duration)
        {
            GetComponent<SpriteRenderer>().color = redColor;
            yield return new WaitForSeconds(0.1f);

            GetComponent<SpriteRenderer>().color = originalColor;
            yield return new WaitForSeconds(0.1f);

            elapsedTime += 0.2f;
        }

        Explosion.SetActive(true);
        explode.Play();
        int currentSprite = 0;

        GamePad.SetVibration(PlayerIndex.One, 0.4f, 0.4f);
        while (currentSprite < anim.Length)
        {
            Explosion.GetComponent<SpriteRenderer>().sprite = anim[currentSprite];
            yield return new WaitForSeconds(0.05f);
            // Hides the object's own sprite after the fifth frame, and the collider goes off after
            // the eighth; shorter anim arrays never reach these steps.
            if (currentSprite == 4) { GetComponent<SpriteRenderer>().enabled = false; }
            if (currentSprite==7) { Explosion.GetComponent<CircleCollider2D>().enabled = false; }
            currentSprite++;


        }
        GamePad.SetVibration(PlayerIndex.One, 0, 0);
        transform.position = new Vector3(99999, 99999, 0);
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
