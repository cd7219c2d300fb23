/*
 * A switch the player flips by touching it, toggling the shared Config.SwitchState unless
 * Config.antiGravity is set. Each accepted touch plays the on or off sound and bounces the switch.
 * FixedUpdate shows the sprite for the shared state as read through this switch's default, so
 * flipping one switch repaints every switch.
 */
using DG.Tweening;

using UnityEngine;

public class Switch : MonoBehaviour
{
    public Sprite switch_state_on;
    public Sprite switch_state_off;

    public AudioSource goingON;
    public AudioSource goingOFF;

    public Vector3 originalPosition;

    public enum SwitchState
    {
        DefaultON,
        DefaultOFF
    };

    public SwitchState localSwitchState;

    // Start is called before the first frame update
    private void Start()
    {
        originalPosition = transform.position;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (Config.antiGravity == false)
            {
                // Touches within 0.3 s of the last accepted one are ignored; lastTriggerTime
                // starts at -0.6, so the first touch always passes, as Time.time is never below 0.
                if (Time.time - lastTriggerTime < 0.3f)
                {
                    return;
                }

                lastTriggerTime = Time.time;

                Config.SwitchState = !Config.SwitchState;

                if (Config.SwitchState == true)
                {
                    goingON.Play();
                }

                else
                {
                    goingOFF.Play();
                }

                // Rises 0.2 over 0.1 s and returns on the yoyo loop; OnComplete then sets
                // originalPosition so it ends exactly where it started.
                transform.DOMoveY(originalPosition.y + 0.2f, 0.1f, false).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    transform.position = originalPosition;
                });
            }
        }
    }

    // Update is called once per frame
    private void FixedUpdate()
    {
        // The on sprite shows when the shared state agrees with the default: true for DefaultON,
        // false for DefaultOFF.
        if (Config.SwitchState == true && localSwitchState == SwitchState.DefaultON)
        {
            GetComponent<SpriteRenderer>().sprite = switch_state_on;
        }

        else if (Config.SwitchState == true && localSwitchState == SwitchState.DefaultOFF)
        {
            GetComponent<SpriteRenderer>().sprite = switch_state_off;
        }

        else if (Config.SwitchState == false && localSwitchState == SwitchState.DefaultON)
        {
            GetComponent<SpriteRenderer>().sprite = switch_state_off;
        }

        else if (Config.SwitchState == false && localSwitchState == SwitchState.DefaultOFF)
        {
            GetComponent<SpriteRenderer>().sprite = switch_state_on;
        }
    }

    private void OnDrawGizmos()
    {
        // In the editor the sprite shows the default alone, ignoring the shared state.
        if (localSwitchState == SwitchState.DefaultON)
        {
            GetComponent<SpriteRenderer>().sprite = switch_state_on;
        }

        else
        {
            GetComponent<SpriteRenderer>().sprite = switch_state_off;
        }
    }

    private float lastTriggerTime = -0.6f;
}
