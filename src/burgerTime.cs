/*
 * Drives a walking enemy that, while on screen, walks toward the player and drops a
 * projectile_burgertime_ad below itself every 181 physics steps. It plays a sound when falling
 * fast and is removed below y = -15. Hits from shuriken and grenade triggers collect in getAHit
 * and reach HP in FixedUpdate. Update then starts EnemyDead once, and the cleared alive flag stops
 * further hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class burgerTime : MonoBehaviour {
    [SerializeField] public bool inView;
    [SerializeField] public bool falling;
    [SerializeField] public int direction = -1;
    [SerializeField] public bool inLine = true;
    [SerializeField] public int shootTimer = 180;
    [SerializeField] public float speed = 2f;
    [SerializeField] public SpriteRenderer sr;
    [SerializeField] public Rigidbody2D rb;
    [SerializeField] public Animator animator;

    [Header("Sound")]
    [SerializeField] public AudioSource audiosource;
    public GameObject projectile_burgertime_ad;
    public AudioClip sfx_1;
    public AudioClip sfx_2;
    public AudioClip sfx_3;
    public AudioClip sfx_4;
    public AudioClip sfx_5;
    public AudioClip sfx_6;
    public AudioClip sfx_7;

    private int HP = 15;
    private bool alive = true;


    private AudioSource dmg_audio;
    public Sprite DeadSprite;
    private int getAHit = 0;


    // Start is called before the first frame update
    void Start() {
        // Starting at 180 makes the first visible step shoot at once, since the check becomes 181
        // > 180.
        shootTimer = 180;
        // Takes the first AudioSource on the object for the hit sound.
        dmg_audio = GetComponent<AudioSource>();
    }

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
        if (inView && HP > 0) {
            shootTimer += 1;
            // Counts only visible steps; off screen the count pauses rather than resets.
            if (shootTimer > 180) {
                Instantiate(projectile_burgertime_ad, new Vector2(transform.position.x,transform.position.y -0.22f), Quaternion.identity);
                shootTimer = 0;
            }
        }

        //HANDLE HIT COLLISION
        if (getAHit > 0) {
            HP = HP - getAHit;
            getAHit = 0;
        }

        if (Config.Health > 0 && HP > 0) {
            // Inside 1 unit of the player's x neither branch runs, so direction and facing stay as
            // they were; for example, an enemy at x 5.5 with the player at x 5 keeps its old
            // direction.
            if (gameObject.transform.position.x > Config.Character.transform.position.x+1.0f) {
                direction = -1;
                sr.flipX = false;
            }
            if (gameObject.transform.position.x < Config.Character.transform.position.x-1.0f) {
                direction = 1;
                sr.flipX = true;
            }



        }



        // falling latches once downward speed passes 5, so the falling clip plays once per drop;
        // it clears when vertical velocity is zero or upward again.
        if (!falling && rb.velocity.y < -5f) {
            falling = true;
            StartCoroutine(PlayFalling());
        }

        if (falling && rb.velocity.y >= 0f) {
            falling = false;
        }


        if (gameObject.transform.position.y < -15) {
            Destroy(this.gameObject);
        }



        // Walking stops when out of view or dead, but the vertical velocity is kept so gravity
        // still acts.
        if (inLine && inView && HP > 0) {
            rb.velocity = new Vector2(direction * speed, rb.velocity.y);
        }
        else {
            rb.velocity = new Vector2(0, rb.velocity.y);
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
        // Disabling the animator keeps it from replacing DeadSprite; the flash runs about twelve
        // 0.1 s cycles, roughly 1.2 s.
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
