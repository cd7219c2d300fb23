/*
 * A brick that breaks when a grenade trigger enters it: it hides its sprite, disables its
 * collider, plays a sound and scatters the pieces of an explosion.
 */
using UnityEngine;

public class Brick : MonoBehaviour
{
    public GameObject explosion;
    public Animator anim;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "BurgerNade")
        {
            explosion.SetActive(true);
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<AudioSource>().Play();

            for(int a = 0; a < explosion.transform.childCount; a++)
            {
                // Every child of explosion must carry a Rigidbody2D; each gets x and y speeds
                // drawn from -21 to 21.
                explosion.transform.GetChild(a).GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-21f, 21f), Random.Range(-21f, 21f));
            }
        }
    }
}
