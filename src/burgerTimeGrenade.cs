/*
 * Drives a stationary launcher that, while on screen and alive, spawns its projectile 0.22 units
 * below itself every 21 physics steps and plays its audio source each time. Meanwhile it turns its
 * sprite toward the player. Hits from shuriken and grenade triggers are collected in getAHit and
 * applied at the end of FixedUpdate. Update then starts EnemyDead once, and the cleared alive flag
 * stops further hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class burgerTimeGrenade : MonoBehaviour {
    [SerializeField] public bool inView;
    /// <summary>
    /// Starts at 0, so the first shot comes on the 21st visible step, about 0.42 s at a 0.02 s
    /// fixed step.
    /// </summary>
    public int shootTimer = 0;
    [SerializeField] public int direction = -1;
    [SerializeField] public bool inLine = true;
    [SerializeField] public SpriteRenderer sr;
    [SerializeField] public Rigidbody2D rb;


    [Header("Sound")]
    [SerializeField] public AudioSource audiosource;
    public GameObject projectile;
    public AudioClip sfx_1;
    public AudioClip sfx_2;
    public AudioClip sfx_3;
    public AudioClip sfx_4;
    public AudioClip sfx_5;
    public AudioClip sfx_6;
    public AudioClip sfx_7;

    private int HP = 10;
    private bool alive = true;

    //ADDITIONAL SOUND
    public AudioSource dmg_audio;
    public Sprite DeadSprite;
    private int getAHit = 0;

    // Start is called before the first frame update
    void Start() {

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
        if (inView && HP > 0) {
            shootTimer += 1;
            // Firing is checked before this step's damage is applied, so a killing hit can still
            // allow one more shot in the same step.
            if (shootTimer > 20) {
                Instantiate(projectile, new Vector2(transform.position.x, transform.position.y - 0.22f), Quaternion.identity);
                audiosource.Play();
                shootTimer = 0;
            }
        }
        // Facing depends only on the player's health, not its own HP, so it keeps turning during
        // the death flash; at equal x neither branch runs.
        if (Config.Health > 0) {
            if (gameObject.transform.position.x > Config.Character.transform.position.x ) {
                direction = -1;
                sr.flipX = false;
            }
            if (gameObject.transform.position.x < Config.Character.transform.position.x ) {
                direction = 1;
                sr.flipX = true;
            }
        }



        // Objects that fall below y = -15 are removed at once, without the death routine.
        if (gameObject.transform.position.y < -15) {
            Destroy(this.gameObject);
        }

        //HANDLE HIT COLLISION
        if (getAHit > 0) {
            HP = HP - getAHit;
            getAHit = 0;
        }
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
        // Velocity is zeroed once, the first child is destroyed and the sprite flashes about
        // twelve 0.1 s cycles before removal.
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
