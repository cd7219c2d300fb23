/*
 * Shows anim[0], spawns PlasmaBall at the object's x and height 8, switches to anim[1] after 1.1s
 * and clears Nanofive_core.isAttacking 1.5s later, 2.6s in total.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Nanofive_atk_PlasmaFire : MonoBehaviour
{
    public Sprite[] anim;

    public GameObject PlasmaBall;

    void Execute()
    {
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        GetComponent<SpriteRenderer>().sprite = anim[0];

        Object.Instantiate(PlasmaBall, new Vector2(this.transform.position.x, 8), Quaternion.identity);

        yield return new WaitForSeconds(1.1f);

        GetComponent<SpriteRenderer>().sprite = anim[1];

        yield return new WaitForSeconds(1.5f);

        Nanofive_core.isAttacking = false;

        yield return null;
    }

   
    void FixedUpdate()
    {

    }
}
