/*
 * Kills the player on contact: zeroes the shared health, stops the character's Rigidbody2D and
 * cuts its gravity to 0.1.
 */
using UnityEngine;

public class Sauce : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            Config.Health = 0;
            Config.Character.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            Config.Character.GetComponent<Rigidbody2D>().gravityScale = 0.1f;
        }
    }
}
