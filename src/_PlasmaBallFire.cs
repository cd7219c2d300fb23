/*
 * Animates a short-lived fire sprite. Its Start begins a move that raises it to y=6.7, holds it
 * there, lowers it to y=5 and then destroys it, while a second coroutine cycles three sprites
 * until the object is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class _PlasmaBallFire : MonoBehaviour {

    public Sprite[] anim;

    void Start () {
        StartCoroutine(brrrr());
        StartCoroutine(anime());
    }

    IEnumerator brrrr() {

        // Spawn at X, roll up to Y=6.7
        transform.DOMoveY(6.7f,0.4f,false);
        // The 0.4 s rise plus a 0.86 s hold at the top.
        yield return new WaitForSeconds(1.26f);

        transform.DOMoveY(5f,0.40f,false);
        // This wait equals the fall's duration, so the object is destroyed just as it reaches y=5,
        // about 1.66 s after Start.
        yield return new WaitForSeconds(0.4f);

        Destroy(this.gameObject);
    }

    IEnumerator anime() { 
        while (true) {
            // Needs at least three sprites in anim, each shown for 0.06 s.
            GetComponent<SpriteRenderer>().sprite = anim[0];
            yield return new WaitForSeconds(0.06f);
            GetComponent<SpriteRenderer>().sprite = anim[1];
            yield return new WaitForSeconds(0.06f);
            GetComponent<SpriteRenderer>().sprite = anim[2];
            yield return new WaitForSeconds(0.06f);
        }
    }
}
