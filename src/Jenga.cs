/*
 * When the player enters this trigger while rolling, frees the direct children of source so
 * physics can topple them.
 */
using UnityEngine;

public class Jenga : MonoBehaviour
{
    ///// CONFIG /////

    public GameObject source;

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player" && Movement.isRolling)
        {
            for (int i = 0; i < source.transform.childCount; i++)
            {
                GameObject child = source.transform.GetChild(i).gameObject;

                // Only direct children that have a Rigidbody2D are freed. Grandchildren are not
                // visited.
                if (child.GetComponent<Rigidbody2D>())
                {
                    child.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                }
            }
        }
    }
}
