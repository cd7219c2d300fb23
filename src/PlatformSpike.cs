/*
 * Spike platform that flips over and back on a fixed rhythm. offsetTimer delays each instance's
 * first flip, and the static waitTime sets the pause for every instance at once.
 */
using System.Collections;
using UnityEngine;

public class PlatformSpike : MonoBehaviour
{
    public static float waitTime = 1.5f;
    public float offsetTimer;
    public bool side;

    void Start()
    {
        StartCoroutine(Spin());
    }

    IEnumerator Spin()
    {
        // The first flip turns the platform to 180 degrees. After that the direction alternates.
        bool floorable = false;

        yield return new WaitForSeconds(offsetTimer);

        while (true)
        {
            yield return new WaitForSeconds(waitTime);

            float degreeFlipped = 0;

            if (floorable)
            {
                // degreeFlipped counts steps, not degrees. Thirty steps of 24 degrees make two
                // full turns, with at least one frame between steps.
                while(degreeFlipped < 30)
                {
                    transform.Rotate(0, 0, 24);
                    yield return new WaitForSeconds(0.01f);
                    degreeFlipped++;
                }
                // Snapping to an exact angle clears any drift built up during the spin.
                transform.rotation = Quaternion.Euler(0, 0, 0);
                floorable = false;

                continue;
            }

            while (degreeFlipped < 30)
            {
                transform.Rotate(0, 0, -24);
                yield return new WaitForSeconds(0.01f);
                degreeFlipped++;
            }
            transform.rotation = Quaternion.Euler(0, 0, 180);
            floorable = true;
        }
    }
}
