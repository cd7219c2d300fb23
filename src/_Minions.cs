/*
 * Drives a walking enemy that loosely chases the character, turns at the arena walls and dies
 * after enough hits. Start launches the sprite loop and a laughing loop and rolls a speed.
 * FixedUpdate steers toward Config.Character, sets horizontal velocity and applies damage that
 * OnTriggerEnter2D has stored. Update clamps x to ±9.5 and starts EnemyDead once HP reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _Minions : MonoBehaviour
{
    public Sprite[] anim;
    float speed;
    public AudioSource dmg_audio;
    public AudioSource hahaha_audio;
    SpriteRenderer sr;
    Rigidbody2D rb;
    public Sprite DeadSprite;
    /// <summary>
    /// Damage collected by triggers and not yet taken from HP.
    /// </summary>
    int getAHit;
    int HP = 12;
    /// <summary>
    /// Upward velocity set when a prop is touched.
    /// </summary>
    float jump = 23;
    bool alive = true;
    int direction = 1;

    void Start()
    {
        StartCoroutine(Animate());
        StartCoroutine(Hahahaha());
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        // Rounding 5.8 to 7.5 gives 6 or 7, and 8 only at exactly 7.5.
        speed = Mathf.Round(Random.Range(5.8f,7.5f));
    }
    
    void Update()
    {
        // alive goes false here so EnemyDead starts only once.
        if (HP <= 0 && alive)
        {
            StartCoroutine(EnemyDead());
            alive = false;
        }

        // Clamping to the wall also turns the enemy back toward the middle.
        if (transform.position.x < -9.5)
        {
            transform.position = new Vector3(-9.5f, transform.position.y, transform.position.z);
            direction = 1;
            sr.flipX = false;
        }
        if (transform.position.x > 9.5)
        {
            transform.position = new Vector3(9.5f, transform.position.y, transform.position.z);
            direction = -1;
            sr.flipX = true;
        }

    }
    
    void FixedUpdate()
    {
        if (HP > 0)
        {
            // A fresh random slack of 1 to 50 is rolled each step: at 10 units to the right of the
            // character the enemy turns left only when the roll is under 10.
            if (transform.position.x > Config.Character.transform.position.x+Random.Range(1f, 50f))
            {
                direction = -1;
                sr.flipX = true;
            }
            if (transform.position.x < Config.Character.transform.position.x-Random.Range(1f, 50f))
            {
                direction = 1;
                sr.flipX = false;

            }

            rb.velocity = new Vector2(direction * speed, rb.velocity.y);

            // Damage is stored by the trigger and applied here, so it is taken only while HP > 0.
            // Hits since the last step add up in getAHit.
            if (getAHit > 0)
            {
                HP = HP - getAHit;
                getAHit = 0;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        // The shuriken is destroyed on hit, while the grenade stays, so each new contact with the
        // grenade adds damage again.
        if (alive && other.gameObject.tag == "PacaneShuriken")
        {
            getAHit += Config.Weapon_PacaneShuriken_Damage;
            Destroy(other.gameObject);
            StartCoroutine(DamageFlash());
        }
        if (alive && other.gameObject.tag == "BurgerNade")
        {
            getAHit += Config.Weapon_BurgerGrenade_Damage;
            StartCoroutine(DamageFlash());
        }

        // Jumps at a prop only while the character is higher up.
        if ((alive && other.gameObject.layer == LayerMask.NameToLayer("isProps")) && Config.Character.transform.position.y > transform.position.y)
        {
            rb.velocity = new Vector2(rb.velocity.x, jump);
        }
    }

    IEnumerator DamageFlash()
    {
        dmg_audio.Play();

        // Each pass alternates white and red across two physics steps.
        for (float DamageTime = 0; DamageTime < .5; DamageTime = DamageTime + 0.1f)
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
        // Destroying the object also stops its other coroutines.
        Destroy(gameObject);
        yield return null;
    }

    IEnumerator Hahahaha()
    {
        while (true)
        {
            hahaha_audio.Play();
            yield return new WaitForSeconds(2f);
            // One laugh every 2 to 11 seconds.
            yield return new WaitForSeconds(Random.Range(0f, 9f));
        }
        
    }

    IEnumerator Animate() {
        while (alive)
        {
            for (int i = 0; i<anim.Length; i++)
            {
                // Leaves mid-cycle once the enemy has died.
                if (alive == false) { break; }

                GetComponent<SpriteRenderer>().sprite = anim[i];
                yield return new WaitForSeconds(0.07f);
            }
        }
    }
}
