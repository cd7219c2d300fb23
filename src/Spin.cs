using UnityEngine;

public class Spin : MonoBehaviour
{
    [Range(0, 20)]

    public float spinSpeed = 1f;

    [Range(0, 1)]

    public int spinDirection = 1;

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void FixedUpdate()
    {
        // Degrees per physics step; 1 turns positive z, any other value the reverse.
        if (spinDirection == 1)
        {
            transform.Rotate(0, 0, spinSpeed);
        }

        else
        {
            transform.Rotate(0, 0, -spinSpeed);
        }
    }
}
