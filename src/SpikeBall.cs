/*
 * Spins the object about z at a fixed rate per physics step, picked once in Start from Speed and
 * signed by Direction.
 */
using UnityEngine;

public class SpikeBall : MonoBehaviour
{
    private float speed_f;
    public enum Speed
    {
        Slower,  // Most slow.
        Slow,
        Average,
        Fast,
        Faster,  // Most fast.
    }

    public Speed speed = Speed.Average;

    public enum Direction
    {
        Clockwise,
        CounterClockwise
    }

    public Direction direction;

    // Start is called before the first frame update
    private void Start()
    {
        // Degrees per physics step: 1.2, 1.75, 2.5 and 3.1, then 3.85 for Faster or any other
        // value.
        if (speed == Speed.Slower)
        {
            speed_f = 1.2f;
            return;
        }

        if (speed == Speed.Slow)
        {
            speed_f = 1.75f;
            return;
        }

        if (speed == Speed.Average)
        {
            speed_f = 2.5f;
            return;
        }

        if (speed == Speed.Fast)
        {
            speed_f = 3.1f;
            return;
        }

        speed_f = 3.85f;
    }

    // Update is called once per frame
    private void FixedUpdate()
    {
        // A negative z angle turns clockwise in Unity's 2D view.
        transform.Rotate(0, 0, direction == Direction.Clockwise ? -speed_f : speed_f);
    }
}
