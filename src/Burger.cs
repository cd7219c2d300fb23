/*
 * Launches a thrown projectile in an arc, then after two seconds turns it into an explosion with
 * sound, rumble and a light flash before removing it. A static flag allows only one launch to
 * start per half second: a copy spawned while the flag is false destroys itself in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using XInputDotNetPure;

public class Burger : MonoBehaviour
{
    public GameObject Explosion;
    public static bool canReuse = true;
    public AudioSource audiosource;
    public AudioClip sfx_shoot;
    public AudioClip sfx_explode;
    public static float force = 6.7f;
    void Start()
    {
        if(canReuse)
        {
            StartCoroutine(Zwing());
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    IEnumerator Zwing()
    {
        canReuse = false;
        audiosource.clip = sfx_shoot;
        audiosource.Play();
        // Any facing value other than 1 throws left; the upward impulse is 1.6 times the sideways
        // one, so with force 6.7 it is about 10.72.
        if (Movement.facingDirection == 1) 
        {
            GetComponent<Rigidbody2D>().AddForce(transform.right * force,ForceMode2D.Impulse);
            GetComponent<Rigidbody2D>().AddForce(transform.up * (force * 1.6f), ForceMode2D.Impulse);
        }
        else
        {
            GetComponent<Rigidbody2D>().AddForce(-transform.right * force, ForceMode2D.Impulse);
            GetComponent<Rigidbody2D>().AddForce(transform.up * (force * 1.6f), ForceMode2D.Impulse);
        }
        yield return new WaitForSeconds(0.5f);
        canReuse = true;
        yield return new WaitForSeconds(1.5f);
        // Hide and freeze the body so only the explosion child remains active; the rumble set
        // below is stopped again 0.3 s later.
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        GetComponent<Rigidbody2D>().isKinematic = true;
        audiosource.clip = sfx_explode;
        audiosource.Play();
        GamePad.SetVibration(PlayerIndex.One,0.4f,0.4f);
        Explosion.SetActive(true);
        StartCoroutine(LightFlash());
        yield return new WaitForSeconds(0.3f);
        GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);
        transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = false;
        yield return new WaitForSeconds(0.6f);
        Destroy(this.gameObject);
    }
    IEnumerator LightFlash()
    {
        Light2D Light = Explosion.GetComponent<Light2D>();
        // Rises in 0.3 steps every 0.05 s until it reaches at least 1.5, then falls by the same
        // steps; the final assignment clears any negative remainder.
        while(Light.intensity < 1.5f)
        {
            Light.intensity += 0.3f;
            yield return new WaitForSeconds(0.05f);
        }
        while (Light.intensity > 0)
        {
            Light.intensity -= 0.3f;
            yield return new WaitForSeconds(0.05f);
        }
    Light.intensity = 0;
}
}
