/*
 * Lava that rises once the character passes x = 558 and otherwise sits at y = -5.5.
 */
using UnityEngine;

public class LavaRaise : MonoBehaviour
{
    void FixedUpdate()
    {
        if (Config.Character.transform.position.x > 558)
        {
            if (transform.position.y < 41)
            {
                // It rises 0.02 per fixed step. Going from -5.5 to the cap at 41 takes 2325 steps,
                // about 46.5 s at 50 steps per second.
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.02f, transform.position.z);
            }
            else transform.position = new Vector3(transform.position.x, 41, 0);
        }
        else
        {
            // Moving back left of x = 558 snaps the lava down to its start at once.
            transform.position = new Vector3(transform.position.x, -5.5f, 0);
        }
    }
}
