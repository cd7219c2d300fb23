/*
 * Drives a small walker that is thrown upward with an impulse of 12 when created and picks the
 * horizontal direction toward the player once. While alive, it walks that way at speed 4 whenever
 * it is on screen. It plays a sound on fast falls after it has first settled and is removed below
 * y = -15. Hits from shuriken and grenade triggers collect in getAHit and reach HP in FixedUpdate;
 * Update then starts EnemyDead once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class burgerTime_ad : MonoBehaviour {
    [SerializeField] public bool inView;
    [SerializeField] public bool falling;
    [SerializeField] public int direction = -1;
    [SerializeField] public bool inLine = true;
    [SerializeField] public float speed = 4f;
    [SerializeField] public SpriteRenderer sr;
    [SerializeField] public Rigidbody2D rb;
    [SerializeField] public Animator animator;

    [Header("Sound")]
    [SerializeField] public AudioSource audiosource;
    public AudioClip sfx_1;
    public AudioClip sfx_2;
    public AudioClip sfx_3;
    public AudioClip sfx_4;
    public AudioClip sfx_5;
    public AudioClip sfx_6;
    public AudioClip sfx_7;

    private int HP = 6;
    private bool alive = true;

    public AudioSource dmg_audio;
    public Sprite DeadSprite;
    private int getAHit = 0;


    /// <summary>
    /// Becomes true on the first physics step with vertical velocity exactly zero; until then no
    /// fall sound is checked.
    /// </summary>
    public bool spawned;


    // Start is called before the first frame update
    void Start() {
        // Velocity is cleared before the impulse so the throw has the same strength whatever the
        // object started with; direction is chosen only here and never updated.
        rb.velocity = Vector3.zero;
        // If the player is at exactly the same x, it heads right.
        if (gameObject.transform.position.x > Config.Character.transform.position.x) {
            direction = -1;
            sr.flipX = false;
            rb.AddForce(transform.up * 12f, ForceMode2D.Impulse);
        }
        else {
            direction = 1;
            sr.flipX = true;
            rb.AddForce(transform.up * 12f, ForceMode2D.Impulse);
        }
    }

    // Update is called once per frame
    void Update() {
        if (HP <= 0 && alive) {
            StartCoroutine(EnemyDead());
            alive = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {

        //HANDLE HIT FROM PACANE SHURIKEN COLLIDER
        if (alive) {
            if (other.gameObject.tag == "PacaneShuriken") {
                getAHit += Config.Weapon_PacaneShuriken_Damage;
                Destroy(other.gameObject);
                StartCoroutine(DamageFlash());
            }
        }


        //HANDLE HIT FROM BURGER NADE COLLIDER
        if (alive) {
            if (other.gameObject.tag == "BurgerNade") {
                getAHit += Config.Weapon_BurgerGrenade_Damage;
                StartCoroutine(DamageFlash());
            }
        }
    }


    private void FixedUpdate() {
        if (HP > 0) {
            if (!spawned && rb.velocity.y == 0f) {
                spawned = true;
            }

            // falling latches once downward speed passes 5, so the clip plays once per drop; it
            // clears when vertical velocity is zero or upward.
            if (spawned && !falling && rb.velocity.y < -5f) {
                falling = true;
                StartCoroutine(PlayFalling());
            }

            if (spawned && falling && rb.velocity.y >= 0f) {
                falling = false;
            }


            if (gameObject.transform.position.y < -15) {
                Destroy(this.gameObject);
            }



            // Both flags must hold for it to walk; inView stays false until OnBecameVisible unless
            // set on the prefab, so a walker created off screen keeps only its vertical motion.
            if (inLine && inView) {
                rb.velocity = new Vector2(direction * speed, rb.velocity.y);
            }
            else {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
        }

        //HANDLE HIT COLLISION
        if (getAHit > 0) {
            // Damage is still applied after HP reaches zero, but alive stops new hits once Update
            // has run.
            HP = HP - getAHit;
            getAHit = 0;
        }
    }


    IEnumerator PlayFalling() {
        if (Config.Health > 0) {
            audiosource.clip = sfx_2;
            audiosource.Play();
        }

        yield return new WaitForSeconds(0.4f);
    }


    void OnBecameVisible() {

        inView = true;
    }

    void OnBecameInvisible() {
        inView = false;
    }

    IEnumerator DamageFlash() {
        //You give damage to the opponent
        dmg_audio.Play();

        for (float DamageTime = 0f; DamageTime < 0.5f; DamageTime += 0.1f) {

            sr.color = new Color(1f, 1f, 1f, 1f);

            yield return new WaitForFixedUpdate();
            sr.color = new Color(1f, 0f, 0f, 1f);
            yield return new WaitForFixedUpdate();

        }

        sr.color = new Color(1f, 1f, 1f, 1f);

        yield return null;

    }

    IEnumerator EnemyDead() {
        // Disabling the animator keeps DeadSprite in place; the flash lasts about twelve 0.1 s
        // cycles.
        animator.enabled = false;
        rb.velocity = Vector3.zero;

        sr.sprite = DeadSprite;

        //Delete the childrens that are useless rn
        Destroy(transform.GetChild(0).gameObject);

        //Enemy Death Animation
        for (float FlashingTime = 0f; FlashingTime < 1.2f; FlashingTime += 0.1f) {
            sr.color = new Color(1f, 1f, 1f, 1f);
            yield return new WaitForSeconds(0.05f);
            sr.color = new Color(1f, 1f, 1f, 0f);
            yield return new WaitForSeconds(0.05f);

        }


        Destroy(gameObject);

    }
}
