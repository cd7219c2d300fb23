/*
 * Drives a top-down character from the Horizontal and Vertical axes each frame, setting velocity
 * directly and updating sprite flip and the running animation. Static flags let other code disable
 * control; when control is off, a very high drag stops the body instead of setting velocity.
 */
using UnityEngine;

public class MovementTopDown : MonoBehaviour
{
    [Header("Authorization")]
    public static bool canMove = true;
    public static bool haveControl = true;
    /// <summary>
    /// Static, so shared by every instance; it keeps its last value when horizontal input is zero.
    /// </summary>
    public static float facingDirection = 1;

    [Header("Directional configuration")]
    public float horizontalInput;
    public float verticalInput;

    [Header("GameObject Set")]
    public Rigidbody2D rb;
    public SpriteRenderer sr;
    public Animator anim;
    public GameObject Camera;

    [Header("Base Speed & Timer")]
    public float speed = 5f;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        horizontalInput = Input.GetAxis("Horizontal");
        verticalInput = Input.GetAxis("Vertical");
    }
    private void Update()
    {
        if(haveControl)
        {
        horizontalInput = Input.GetAxis("Horizontal");
        verticalInput = Input.GetAxis("Vertical");
        rb.drag = 0f;
        if (horizontalInput > 0f)
        {
            facingDirection = 1f;
            sr.flipX = false;
            anim.SetBool("isRunning", true);
        }
        else
        { 
            if(horizontalInput < 0f)
            {
                facingDirection = -1f;
                sr.flipX = true;
                anim.SetBool("isRunning", true);
            }
            else
            {
                // Pure vertical movement still plays the run animation but leaves facing and flip
                // unchanged.
                if(verticalInput < 0f || verticalInput > 0f)
                {
                    anim.SetBool("isRunning", true);
                }
                else
                {
                    anim.SetBool("isRunning", false);
                }
            }
        }
        // Normalizing keeps diagonal speed equal to straight speed: input (1,1) becomes about
        // (0.71,0.71), giving 3.54 per axis at speed 5; zero input gives zero velocity, and any
        // nonzero tilt moves at full speed.
        rb.velocity = new Vector2(horizontalInput, verticalInput).normalized * speed;
        }
        else
        {
         rb.drag = 9999f;
        }
    }
 void PreventExtreme()
{
        if (rb.velocity.x > 6f)
        {
            rb.velocity = new Vector2(6, rb.velocity.y);
        }
        if (rb.velocity.x < -6f)
        {
            rb.velocity = new Vector2(-6, rb.velocity.y);
        }

        if (rb.velocity.y > 6f)
        {
            rb.velocity = new Vector2(rb.velocity.x, 6);
        }
        if (rb.velocity.y < -6f)
        {
            rb.velocity = new Vector2(rb.velocity.x, -6);
        }
    }
}
