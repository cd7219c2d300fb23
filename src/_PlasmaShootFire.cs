/*
 * A flame from the plasma attacks. It moves to y 6.7 over 0.4 s, waits, moves to y 5 and is
 * destroyed 1.66 s after Start, cycling three sprites every 0.06 s meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class _PlasmaShootFire : MonoBehaviour
{
    public Sprite[] anim;
    void Start()
    {
        StartCoroutine(brrrr());
        StartCoroutine(anime());
    }

    IEnumerator brrrr()
    {
        // The shown spawners place it at y 8, so this first tween moves it down 1.3 units.
        transform.DOMoveY(6.7f, 0.4f);
        yield return new WaitForSeconds(1.26f);
        transform.DOMoveY(5f, 0.4f);
        yield return new WaitForSeconds( 0.4f);
        Destroy(gameObject);
    }

    IEnumerator anime()
    {
        while (true)
        {
            GetComponent<SpriteRenderer>().sprite = anim[0];
            yield return new WaitForSeconds(0.06f);
            GetComponent<SpriteRenderer>().sprite = anim[1];
            yield return new WaitForSeconds(0.06f);
            GetComponent<SpriteRenderer>().sprite = anim[2];
            yield return new WaitForSeconds(0.06f);
        }
    }
}
