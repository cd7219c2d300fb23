/*
 * Plays the sprite frames once, showing each for two fixed-update steps, then destroys its own
 * GameObject; with an empty array it is destroyed at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AirLockAnim : MonoBehaviour
{
    public Sprite[] frames;
    void Start()
    {
        StartCoroutine(Anim());
    }
    IEnumerator Anim()
    {
        for (int i = 0; i < frames.Length; i++)
        {
            GetComponent<SpriteRenderer>().sprite = frames[i];
            yield return new WaitForFixedUpdate();
            yield return new WaitForFixedUpdate();
        }
        Destroy(this.gameObject);
    }
}
