/*
 * Key pickup. The first time the player touches it, the shared KeyDoor.KeyCount goes up by one, a
 * sound plays, and the object is destroyed 2 s later.
 */
using System.Collections;
using UnityEngine;

public class KeyDoorSwitch : MonoBehaviour
{
    public AudioSource keyDoorSfx;
    public bool alreadyGot;

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player" && !alreadyGot)
        {
            StartCoroutine(Get());
            alreadyGot = true;
        }
    }

    IEnumerator Get()
    {
        // Moving the object far away hides it at once while the sound plays. It is destroyed only
        // after the wait.
        transform.position = new Vector2(-9999, -9999);
        KeyDoor.KeyCount++;
        keyDoorSfx.Play();

        yield return new WaitForSeconds(2f);

        Destroy(gameObject);
    }
}
