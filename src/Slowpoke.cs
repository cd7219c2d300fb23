using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

using DG.Tweening;

/// <summary>
/// Rideable enemy: it starts walking once the player lands on it, and it carries the player by
/// parenting the player to its floor object.
/// </summary>
public class Slowpoke : MonoBehaviour {
    [SerializeField] public Rigidbody2D rb;
    [SerializeField] public GameObject floor;
    [SerializeField] public SpriteRenderer sr;
    [SerializeField] public Animator anim;
    private float speed = 1.2f;
    [SerializeField] public int movingDirection = 1;
    /// <summary>
    /// Starts at 150, so the first step sound plays after 150 more visible moving ticks, then once
    /// every 300 ticks.
    /// </summary>
    private int hearSound_int = 150;
    private bool activatedMoving = false;
    private int HP = 1;
    private bool alive = true;

    // ESPECIFIC UI SOUND //
    public AudioSource audioSlow;
    public AudioClip sfx_slowpoke1;
    public AudioClip sfx_slowpoke2;
    public AudioClip sfx_slowpoke_die;


    //STEP SOUND OUT OF VIEW //
    private bool hearSound = false;

    public AudioSource dmg_audio;
    public Sprite DeadSprite;
    private int getAHit = 0;

    // Start is called before the first frame update
    void Start() {
        sr = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update() {
        // The alive flag is cleared on the same frame, so the death coroutine starts only once
        // even though HP stays at or below zero.
        if (HP <= 0 && alive) {
            StartCoroutine(EnemyDead());
            alive = false;
        }
        
    }

    private void OnCollisionEnter2D(Collision2D other) {
        if (HP > 0 && other.gameObject.tag == "Player") {
            activatedMoving = true;
            // Parenting with worldPositionStays true keeps the player's world position, and from
            // then on the player moves along with the floor.
            other.gameObject.transform.SetParent(floor.transform, true);
        }
    }

    private void OnCollisionExit2D(Collision2D other) {
        // to not stick the player to the object, just set the characters' parent the character (basically nulling it)
        if (HP > 0 && other.gameObject.tag == "Player") {
            // Puts the player back under the scene's top-level Character object. This only runs
            // while HP is above zero; EnemyDead releases a player still standing on it.
            other.gameObject.transform.SetParent(GameObject.Find("/Character").transform);
        }
    }

    private void FixedUpdate() {

        // SOUND TEST //
        if (activatedMoving && HP > 0 && hearSound) {
            hearSound_int++;
        }

        if (HP > 0) {
            // Sound is picked from two clips with equal odds. Range(0, 2) on ints excludes 2, so
            // random is only ever 0 or 1.
            if (hearSound_int > 300) {
                int random = UnityEngine.Random.Range(0, 2);
                if (random == 0) {
                    audioSlow.clip = sfx_slowpoke1;
                }
                if (random == 1) {
                    audioSlow.clip = sfx_slowpoke2;
                }
                audioSlow.Play();
                hearSound_int = 0;
            }
        }
        


        if (HP > 0 && Config.Health > 0 && activatedMoving) {
            if (movingDirection == 1) {
                rb.velocity = new Vector2(speed, rb.velocity.y);
                GetComponent<SpriteRenderer>().flipX = false;
            }
            else {
                rb.velocity = new Vector2(-speed, rb.velocity.y);
                GetComponent<SpriteRenderer>().flipX = true;
            }
        }

        //HANDLE HIT COLLISION
        if (getAHit > 0) {
            HP = HP - getAHit;
            getAHit = 0;
        }


        if (HP > 0 && activatedMoving) {
            GetComponent<Animator>().SetBool("isMoving", true);

        }
        else {
            GetComponent<Animator>().SetBool("isMoving", false);

        }
        
    }


    void OnBecameVisible() {
        hearSound = true;
    }

    void OnBecameInvisible() {
        hearSound = false;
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

    IEnumerator DamageFlash() {
        //You give damage to the opponent
        dmg_audio.Play();

        // Five red and white cycles, two physics ticks each, so the flash lasts about 10 fixed
        // steps.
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
        // A player still standing on it goes back under the Character object before the floor
        // and this object are destroyed.
        if (Config.Character.transform.parent == floor.transform) {
            Config.Character.transform.SetParent(GameObject.Find("/Character").transform);
        }
        anim.enabled = false;
        rb.velocity = Vector3.zero;

        sr.sprite = DeadSprite;

        //Delete the childrens that are useless rn
        Destroy(transform.GetChild(0).gameObject);
        Destroy(transform.GetChild(1).gameObject);
        Destroy(transform.GetChild(2).gameObject);

        dmg_audio.clip = sfx_slowpoke_die;
        dmg_audio.Play();

        //Enemy Death Animation
        for (float FlashingTime = 0f; FlashingTime < 2f; FlashingTime += 0.1f) {
            sr.color = new Color(1f, 1f, 1f, 1f);
            yield return new WaitForSeconds(0.05f);
            sr.color = new Color(1f, 1f, 1f, 0f);
            yield return new WaitForSeconds(0.05f);

        }


        Destroy(gameObject);

    }
}
