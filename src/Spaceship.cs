/*
 * Lets the player board and fly a bobbing ship. Start runs Move, which bobs the ship until
 * usedOnce is set; touching it while alive runs GetOnShip, which walks the character over, adds a
 * Rigidbody2D and sets the static onSpaceship flag. While that flag is set, Update pins the
 * character above the ship, drives the ship from input and, once Config.SpaceshipWeaponActivated
 * is set, fires bullets. Leaving the trigger undoes boarding, and health below 1 while aboard
 * blanks the sprites and shows the third child.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Spaceship : MonoBehaviour
{
    /// <summary>
    /// Static, so one flag is shared by every Spaceship instance, and each instance's Update acts
    /// on it.
    /// </summary>
    public static bool onSpaceship;

    private float speed = 4.2f;

    public float FixedCharacterPositionX;

    public GameObject projectile_bullet;

    public bool usedOnce;

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(Move());
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (Config.Health > 0)
        {
            if (other.gameObject.tag == "Player")
            {
                StartCoroutine(GetOnShip());
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Undoes boarding: movement and the animator come back with the jump pose set.
            onSpaceship = false;
            Movement.canMove = true;

            Config.Character.GetComponent<Animator>().enabled = true;
            Config.Character.GetComponent<Animator>().SetBool("isJumping", true);
            Config.Character.GetComponent<Animator>().SetBool("isRolling", false);

            // Without its body, the ship no longer takes the velocity Update sets.
            Destroy(gameObject.GetComponent<Rigidbody2D>());

            Config.Character.transform.parent = GameObject.Find("/Character").transform;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (Config.Health > 0)
        {
            if (onSpaceship == true)
            {
                // Pins the character 0.75 units above the ship's origin each frame, so it rides
                // along however the ship moves.
                Config.Character.transform.position = new Vector2(transform.position.x, transform.position.y + 0.75f);

                // Velocity rather than position drives the ship, so its Rigidbody2D still
                // collides; full deflection gives 4.2 units per second on each axis.
                GetComponent<Rigidbody2D>().velocity = new Vector2(Input.GetAxis("Horizontal") * speed, Input.GetAxis("Vertical") * speed);

                // The ship, its first child and the character flip together, and facingDirection
                // records the heading for shooting; zero input keeps the last heading.
                if (Input.GetAxis("Horizontal") > 0)
                {
                    GetComponent<SpriteRenderer>().flipX = true;
                    Movement.facingDirection = 1;

                    transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;

                    Config.Character.GetComponent<SpriteRenderer>().flipX = false;
                }

                else if (Input.GetAxis("Horizontal") < 0)
                {
                    GetComponent<SpriteRenderer>().flipX = false;
                    Movement.facingDirection = -1;

                    transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = false;

                    Config.Character.GetComponent<SpriteRenderer>().flipX = true;
                }

                if (Config.SpaceshipWeaponActivated == true)
                {
                    if (Input.GetButtonDown("X") || Input.GetButtonDown("Y"))
                    {
                        // Bullets spawn 1.6 units ahead on the facing side and 0.33 below the
                        // ship's origin; each bullet reads facingDirection itself to pick its
                        // direction.
                        if (Movement.facingDirection == 1)
                        {
                            Instantiate(projectile_bullet, new Vector2(transform.position.x + 1.6f, transform.position.y - 0.33f), Quaternion.identity);
                        }

                        else
                        {
                            Instantiate(projectile_bullet, new Vector2(transform.position.x - 1.6f, transform.position.y - 0.33f), Quaternion.identity);
                        }
                    }
                }
            }
        }

        // Sits outside the health check so the death state is applied while the player is still
        // aboard: sprites cleared, ship stopped, third child shown.
        if (Config.Health < 1 && onSpaceship)
        {
            GetComponent<SpriteRenderer>().sprite = null;
            Config.Character.GetComponent<SpriteRenderer>().sprite = null;
            transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = null;

            GetComponent<Rigidbody2D>().velocity = Vector3.zero;

            transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Bobs between the start height and 0.2 above it at 0.005 per physics step, about 40 steps
    /// each way, checking usedOnce every step so boarding stops it mid-stroke.
    /// </summary>
    IEnumerator Move()
    {
        float positionY = transform.position.y;

        while (usedOnce == false)
        {
            while (transform.position.y < positionY + 0.2f)
            {
                if (usedOnce == true)
                {
                    break;
                }

                transform.position = new Vector2(transform.position.x, transform.position.y + 0.005f);

                yield return new WaitForFixedUpdate();
            }

            while (transform.position.y > positionY)
            {
                if (usedOnce == true)
                {
                    break;
                }

                transform.position = new Vector2(transform.position.x, transform.position.y - 0.005f);

                yield return new WaitForFixedUpdate();
            }

            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator GetOnShip()
    {
        if (Config.Health > 0)
        {
            // Control and pausing stay off during the walk-in and are restored after a 0.1 s
            // pause.
            Movement.haveControl = false;
            Config.canPause = false;

            usedOnce = true;

            // The target keeps the character's own height, so it slides only horizontally to the
            // ship's x.
            Vector2 CoordToUse = new Vector2(transform.position.x, Config.Character.transform.position.y);

            // Each step covers 5% of the remaining gap. Example: from 2 units away the loop ends
            // after 45 steps, since 2 × 0.95^45 ≈ 0.198.
            while (Vector2.Distance(Config.Character.transform.position, CoordToUse) > 0.2f)
            {
                Config.Character.GetComponent<Animator>().SetBool("isRunning", true);

                Config.Character.transform.position = Vector2.Lerp(Config.Character.transform.position, CoordToUse, 0.05f);

                yield return new WaitForFixedUpdate();
            }

            Movement.canMove = false;

            Config.Character.GetComponent<SpriteRenderer>().flipX = true;
            Config.Character.GetComponent<Animator>().enabled = false;

            Config.Character.GetComponent<Animator>().SetBool("isRunning", false);
            Config.Character.GetComponent<Animator>().SetBool("isJumping", false);
            Config.Character.GetComponent<Animator>().SetBool("isRolling", false);

            Movement.facingDirection = -1;

            yield return new WaitForSeconds(0.1f);

            Movement.haveControl = true;
            Config.canPause = true;

            // OnTriggerExit2D destroys the Rigidbody2D, so a second boarding needs a new one.
            if (gameObject.GetComponent<Rigidbody2D>() == null)
            {
                gameObject.AddComponent<Rigidbody2D>();
            }

            // The huge mass keeps other bodies from shoving the ship, zero gravity lets it hover,
            // and continuous detection keeps fast motion from passing through colliders.
            GetComponent<Rigidbody2D>().mass = 100000000;
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            GetComponent<Rigidbody2D>().gravityScale = 0;
            GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

            // Set only once the body exists, because Update calls GetComponent<Rigidbody2D>()
            // whenever this flag is true.
            onSpaceship = true;

            // OnTriggerExit2D moves the character back under /Character.
            Config.Character.transform.parent = transform;
        }
    }
}
