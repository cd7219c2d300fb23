/*
 * Swinging platform that carries the character sideways. Update rocks it as a pendulum. While the
 * player is in its trigger, the character is shifted by however far core moved horizontally since
 * the last frame.
 */
using UnityEngine;

public class Pinata : MonoBehaviour
{
    private float MaxAngleDeflection = 31.0f;
    private float SpeedOfPendulum = 0.9f;

    private bool onPlatform;
    public GameObject core;
    private float lastX;

    private void Start()
    {
        lastX = transform.position.x;
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            onPlatform = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Any collider leaving the trigger clears the flag, not only the player.
        onPlatform = false;
    }

    void Update()
    {
        // The angle follows 31·sin(0.9·t), swinging between -31 and 31 degrees with a period of
        // about 7 s.
        float angleRange = MaxAngleDeflection * Mathf.Sin(Time.time * SpeedOfPendulum);
        transform.localRotation = Quaternion.Euler(0, 0, angleRange);

        if(onPlatform)
        {
            if (lastX > core.transform.position.x)
            {
                // Both branches add core's movement to the character's x. For example, with lastX
                // at 10 and core at 9.8, the character moves 0.2 left.
                float dontFlyMotherfucker = core.transform.position.x - lastX;
                Config.Character.transform.position = new Vector2(Config.Character.transform.position.x + dontFlyMotherfucker, Config.Character.transform.position.y);
                lastX = core.transform.position.x;
            }
            if (lastX < core.transform.position.x)
            {
                float dontFlyMotherfucker2 = lastX - core.transform.position.x;
                Config.Character.transform.position = new Vector2(Config.Character.transform.position.x - dontFlyMotherfucker2, Config.Character.transform.position.y);
                lastX = core.transform.position.x;
            }
        }
        else lastX = core.transform.position.x;
    }
}
