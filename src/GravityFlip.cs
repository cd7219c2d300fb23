/*
 * Pickup that toggles the character's gravity. On contact it checks the sign of the Rigidbody2D
 * gravity scale and either inverts it or restores Config.base_gravityScale. It also swaps the
 * Animator controller to match and records the state in Config.antiGravity. The pickup then hides
 * itself, flashes a five-frame burst and comes back after a delay.
 */
using System.Collections;
using UnityEngine;

public class GravityFlip : MonoBehaviour
{
    ///// CONFIG /////

    public GameObject ball, arrow;
    public SpriteRenderer anim;
    public AudioSource audiosource;

    public RuntimeAnimatorController normalGravityAnimation, flippedGravityAnimation;
    public Sprite anim_1, anim_2, anim_3, anim_4, anim_5;

    void Start()
    {

    }

    void FixedUpdate()
    {
        // Rotation is applied per fixed step, not per second: the ball spins 50 degrees clockwise
        // each step and the arrow turns 2 degrees the other way.
        ball.transform.Rotate(0, 0, -50);
        arrow.transform.Rotate(0, 0, 2);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // A positive scale means gravity is currently normal, so this touch flips it. Zero or
            // negative restores it.
            if (Config.Character.GetComponent<Rigidbody2D>().gravityScale > 0)
                StartCoroutine(FlipGravity(true));
            else StartCoroutine(FlipGravity(false));
        }
    }

    IEnumerator FlipGravity(bool active)
    {
        audiosource.Play();

        if (active)
        {
            Config.antiGravity = true;
            Config.Character.GetComponent<Rigidbody2D>().gravityScale = 0;
            Config.Character.GetComponent<Rigidbody2D>().gravityScale = -Config.base_gravityScale;
            Config.Character.GetComponent<Animator>().runtimeAnimatorController = flippedGravityAnimation;
        }
        else
        {
            Config.antiGravity = false;
            Config.Character.GetComponent<Rigidbody2D>().gravityScale = Config.base_gravityScale;
            Config.Character.GetComponent<Animator>().runtimeAnimatorController = normalGravityAnimation;
        }

        ball.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        arrow.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        // Disabling the collider stops the pickup from firing again while the burst plays.
        GetComponent<CircleCollider2D>().enabled = false;

        anim.color = new Color(1, 1, 0.5f, 1);
        anim.sprite = anim_1;

        // Five frames of 0.06 s each give a 0.3 s burst, with the tint cycling yellow, green,
        // blue, yellow, green.
        yield return new WaitForSeconds(0.06f);

        anim.color = new Color(0.5f, 1, 0.5f, 1);
        anim.sprite = anim_2;

        yield return new WaitForSeconds(0.06f);

        anim.color = new Color(0.5f, 0.5f, 1, 1);
        anim.sprite = anim_3;

        yield return new WaitForSeconds(0.06f);

        anim.color = new Color(1, 1, 0.5f, 1);
        anim.sprite = anim_4;

        yield return new WaitForSeconds(0.06f);

        anim.color = new Color(0.5f, 1, 0.5f, 1);
        anim.sprite = anim_5;

        yield return new WaitForSeconds(0.06f);

        anim.sprite = null;

        // After the burst the pickup stays hidden for 1 s more, so it is unusable for about 1.3 s
        // in all.
        yield return new WaitForSeconds(1f);

        ball.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        arrow.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        GetComponent<CircleCollider2D>().enabled = true;
    }
}
