/*
 * A coin that, on player contact, plays its sound, adds one to Config.Coin and raises
 * Config.fnc_UpdateCoin, then fades out its light and moves far away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class Coin : MonoBehaviour
{
    public Light2D Light;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            GetComponent<AudioSource>().Play();
            Config.Coin++;
            Config.fnc_UpdateCoin = true;
            StartCoroutine(DespawnCoin());
        }
    }

    IEnumerator DespawnCoin()
    {
        // Removing the body and collider stops a second pickup, and keeping the object alive lets
        // its AudioSource go on playing.
        Destroy(GetComponent<Rigidbody2D>());
        Destroy(GetComponent<CircleCollider2D>());
        GetComponent<SpriteRenderer>().sprite = null;
        Light = GetComponent<Light2D>();
        Light.intensity = 1.4f;

        // Starting at 1.4 and dropping 0.05 per wait, the light reaches zero after 28 waits.
        while(Light.intensity > 0)
        {
            Light.intensity -= 0.05f;
            yield return new WaitForSeconds(0.01f);
        }

        transform.position = new Vector2(30000, 30000);
    }

}
