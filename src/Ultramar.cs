/*
 * Drives an enemy that cycles idle sprites and turns toward the player. Once it has been seen, it
 * dashes in one of eight compass directions each time 64 physics steps have passed since its last
 * dash. FixedUpdate counts the steps and starts BzzBzz, which moves the body with MovePosition and
 * restarts the count when the dash ends. Hits from shuriken and grenade triggers collect in
 * getAHit and reach HP in FixedUpdate. Update then starts EnemyDead once; its state 2 ends any
 * dash, lets the body fall and removes it after flashing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ultramar : MonoBehaviour {
    //ATTACK ANIM
    private float moveSpeed = 16f;
    /// <summary>
    /// The idle sprite changes every 5 ticks, to the next frame of the array.
    /// </summary>
    private int updateFrequency = 5;

    public Sprite[] idle_anim;
    public Sprite attack_anim;
    public Sprite die_anim;

    /// <summary>
    /// 0 idle, 1 dashing, 2 dead; state 2 is never left and stops a running dash.
    /// </summary>
    private int state = 0;
    private int count = 0;

    private Rigidbody2D rb;
    private SpriteRenderer sr;

    private int HP = 20;

    public bool activateMovement = false;
    public bool activateSound = false;

    private bool alive = true;

    /// <summary>
    /// Number of physics steps a dash lasts, not seconds, since the dash loop adds 1 per step. It
    /// is 10 after the enemy is seen and 1.5 once it leaves view, which gives two steps (0 and 1).
    /// </summary>
    private float waitTimer = 10f;



    public AudioSource sfx;



    public AudioSource dmg_audio;
    private int getAHit = 0;

    // Start is called before the first frame update
    void Start() {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();

    }

    // Update is called once per frame
    void Update() {
        if (HP <= 0 && alive) {
            StartCoroutine(EnemyDead());
            alive = false;
        }

    }

    void FixedUpdate() {
        if (HP > 0) {
            // The sprite faces left when not flipped, so it flips when the player is to its right
            // or at the same x.
            if (transform.position.x > Config.Character.transform.position.x) {
                sr.flipX = false;
            }
            else {
                sr.flipX = true;
            }

            if (state == 1) {
                sr.sprite = attack_anim;
            }
            else if (state == 2) {
                sr.sprite = die_anim;
            }
            else if(count % updateFrequency == 0){
                sr.sprite = idle_anim[(count / updateFrequency % idle_anim.Length)];
            }

            // Starts a dash once per cycle, because BzzBzz sets count back to 0 when a dash
            // finishes. If movement is not yet active, BzzBzz does nothing and the count runs past
            // 64, so nothing more starts until OnBecameVisible resets it.
            if (count == 64) {
                StartCoroutine(BzzBzz());
            }

            count++;


            //HANDLE HIT COLLISION
            if (getAHit > 0) {
                HP = HP - getAHit;
                getAHit = 0;
            }
        }
        else {
            sr.sprite = die_anim;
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




    IEnumerator BzzBzz() {

        if (activateMovement) {
            if (state != 2) {
                state = 1;
                float timer = 0f;
                Vector2 directionToPlayer = (Config.Character.transform.position - transform.position).normalized;

                Vector2[] directions = {
                Vector2.up, Vector2.down, Vector2.left, Vector2.right,
                new Vector2(1, 1).normalized, new Vector2(-1, 1).normalized,
                new Vector2(1, -1).normalized, new Vector2(-1, -1).normalized
                };

                Vector2 randomDirection;
                // 80% of dashes take the one of eight directions with the largest dot product,
                // which is the smallest angle to the player. With the player 30 degrees above
                // straight right, right gives 0.87 and up-right gives 0.97, so up-right wins.
                if (UnityEngine.Random.value < 0.8f) {
                    randomDirection = directions[UnityEngine.Random.Range(0, directions.Length)];

                    float maxDot = -1f;
                    foreach (Vector2 dir in directions) {
                        float dot = Vector2.Dot(dir, directionToPlayer);
                        if (dot > maxDot) {
                            maxDot = dot;
                            randomDirection = dir;
                        }
                    }
                }
                else {
                    randomDirection = directions[UnityEngine.Random.Range(0, directions.Length)];
                }

                if (activateSound) {
                    sfx.Play();
                }
                rb.velocity = Vector2.zero;
                while (timer < waitTimer) {

                    if (state == 2) {
                        break;
                    }
                    Vector2 newPosition = rb.position + randomDirection * moveSpeed * Time.deltaTime;
                    rb.MovePosition(newPosition);
                    timer++;
                    yield return new WaitForFixedUpdate();
                }
                // If death arrived mid-dash, state and count are left alone so the death sprite
                // stays.
                if (state != 2) {
                    state = 0;
                    count = 0;
                }
                rb.velocity = Vector2.zero;
            }
            
        }

        yield return null;
    }


    void OnBecameVisible() {
        // Entering view restarts the 64-step countdown and restores the full dash length; nothing
        // in this class clears activateMovement once it is set.
        if (HP > 0) {
            count = 0;
            activateMovement = true;
            activateSound = true;
            waitTimer = 10f;
        }
    }

    void OnBecameInvisible() {
        activateSound = false;
        waitTimer = 1.5f;
    }


    IEnumerator EnemyDead() {
        state = 2;
        // Strong gravity pulls the body down, and removing its own box collider and the first
        // child's box collider ends contacts and hits through them.
        rb.gravityScale = 7f;
        sr.sprite = die_anim;
        Destroy(gameObject.GetComponent<BoxCollider2D>());
        Destroy(transform.GetChild(0).gameObject.GetComponent<BoxCollider2D>());

        //Enemy Death Animation
        for (float FlashingTime = 0f; FlashingTime < 4f; FlashingTime += 0.1f) {
            sr.color = new Color(1f, 1f, 1f, 1f);
            yield return new WaitForSeconds(0.05f);
            sr.color = new Color(1f, 1f, 1f, 0f);
            yield return new WaitForSeconds(0.05f);

        }


        Destroy(gameObject);

    }
}
