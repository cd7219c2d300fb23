/*
 * An enemy with 5 HP that takes damage from two tagged projectiles, flashing red and playing its
 * sound on each hit. When HP drops to zero or below, it swaps to DeadSprite, blinks out and
 * destroys itself. Hits are handled in the trigger callback, and the death check runs in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Barney : MonoBehaviour
{
    int HP = 5;
    /// <summary>
    /// Cleared as soon as the death coroutine starts, so it starts only once and later hits are
    /// ignored.
    /// </summary>
    bool alive = true;
    AudioSource dmg_audio;
    public Sprite DeadSprite;
    SpriteRenderer sr;

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        dmg_audio = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if(HP <= 0 && alive)
        {
            StartCoroutine(EnemyDead());
            alive = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(alive && other.gameObject.tag == "PacaneShuriken")
        {
            HP -= Config.Weapon_PacaneShuriken_Damage;
            // A shuriken is consumed by the hit, while a grenade below is left in the scene.
            Destroy(other.gameObject);
            StartCoroutine(DamageFlash());
        }

        if (alive && other.gameObject.tag == "BurgerNade")
        {
            HP -= Config.Weapon_BurgerGrenade_Damage;
            StartCoroutine(DamageFlash());
        }
    }

    IEnumerator DamageFlash()
    {
        dmg_audio.Play();

        // Each pass spends two fixed steps, white then red, and the 0.1 step up to 0.5 gives about
        // five passes.
        for (float DamageTime = 0; DamageTime < 0.5f; DamageTime += 0.1f)
        {
            sr.color = new Color(1f, 1f, 1f, 1f);
            yield return new WaitForFixedUpdate();
            sr.color = new Color(1f, 0f, 0f, 1f);
            yield return new WaitForFixedUpdate();
        }

        sr.color = new Color(1f, 1f, 1f, 1f);
        yield return null;
    }

    IEnumerator EnemyDead()
    {
        sr.sprite = DeadSprite;

        // Each pass lasts about 0.1 s, opaque then transparent, so the blinking runs about 1.2 s
        // before the object is removed.
        for (float FlashingTime = 0; FlashingTime < 1.2f; FlashingTime += 0.1f)
        {
            sr.color = new Color(1f, 1f, 1f, 1f);
            yield return new WaitForSeconds(0.05f);
            sr.color = new Color(1f, 1f, 1f, 0);
            yield return new WaitForSeconds(0.05f);
        }

        Destroy(this.gameObject);
    }
}
