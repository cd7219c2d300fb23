/*
 * Hazard that kills on contact and flickers its sprite alpha between 0.8 and 1 every 0.06 s for as
 * long as it exists.
 */
using System.Collections;
using UnityEngine;

public class InstaKill : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Anim());
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            GetComponent<AudioSource>().Play();
            // Subtracting this large amount drives any normal health value far below zero.
            Config.Health = Config.Health - 99999999;
        }
    }

    private void OnDrawGizmos()
    {
        // In the editor the collider size follows the sprite's size.
        GetComponent<BoxCollider2D>().size = GetComponent<SpriteRenderer>().size;
    }

    IEnumerator Anim()
    {
        while (true)
        {
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.8f);

            yield return new WaitForSeconds(0.06f);

            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

            yield return new WaitForSeconds(0.06f);
        }
    }
}
