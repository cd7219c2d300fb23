/*
 * Runs a two-phase icicle attack. This object teleports to a randomly chosen side at x = ±9 and
 * fires nine icicles. A companion then takes the opposite side and fires nine more, while this
 * object is parked off screen. The single random value fixes every side-dependent choice in both
 * phases, and the attack ends by destroying the companion and clearing Cindzy_core.isAttacking.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cindzy_atk_Icicle : MonoBehaviour
{
    [SerializeField]
    public Sprite[] anim;
    [SerializeField]
    public Sprite[] namePlate;
    public GameObject TeleportPrefab, _SubCore, _Icicle;
    private void Execute()
    {
        StartCoroutine(Run());
    }
    private IEnumerator Run()
    {
        // 0 places this object on the left and the companion on the right; 1 swaps them.
        int random = Random.Range(0, 2);

        if (random == 0)
        {
            transform.position = new Vector2(-9.00f, +8.00f);
            Instantiate(TeleportPrefab, new Vector2(-9.00f, transform.position.y - 0.5f), Quaternion.identity);
        }
        else
        {
            transform.position = new Vector2(+9.00f, +8.00f);
            Instantiate(TeleportPrefab, new Vector2(+9.00f, transform.position.y - 0.5f), Quaternion.identity);
        }
        yield return new WaitForSeconds(0.3f);
        GetComponent<SpriteRenderer>().sprite = anim[0];

        if (random == 0)
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }
        transform.Find("Name").GetComponent<SpriteRenderer>().sprite = namePlate[0];
        transform.Find("Name").transform.localPosition = new Vector2(0f, 0.75f);

        yield return new WaitForSeconds(0.5f);

        float posX = -9;
        if (random != 0)
        {
            posX = 9;
        }
        // Nine icicles at 0.5 second intervals, about 4.5 seconds in all, each at a random height
        // between 8 and 10 on this object's side.
        for (int i = 0; i < 9; i++)
        {
            Instantiate(_Icicle, new Vector2(posX, Random.Range(+8.00f, 10.00f)), Quaternion.identity);

            yield return new WaitForSeconds(0.5f);
        }

        // The companion is spawned far off screen at x = 99 and moved in the same frame, before
        // its teleport effect plays.
        GameObject Rockdet = Instantiate(_SubCore, new Vector2(99.00f, 10.00f), Quaternion.identity);
        if (random == 0)
        {
            Rockdet.transform.position = new Vector2(+9.00f, +8.00f);
        }
        else
        {
            Rockdet.transform.position = new Vector2(-9.00f, +8.00f);
        }
        // Effects play on both sides at once, marking this object leaving and the companion
        // arriving.
        Instantiate(TeleportPrefab, new Vector2(-9.00f, transform.position.y - 0.5f), Quaternion.identity);
        Instantiate(TeleportPrefab, new Vector2(+9.00f, transform.position.y - 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);

        GetComponent<SpriteRenderer>().sprite = null;
        transform.Find("Name").GetComponent<SpriteRenderer>().sprite = null;

        // Parks this object off screen at x = 99 with its sprites cleared while the companion
        // attacks.
        transform.position = new Vector2(99.00f, +8.00f);
        Rockdet.GetComponent<SpriteRenderer>().sprite = anim[1];

        if (random == 0)
        {
            Rockdet.GetComponent<SpriteRenderer>().flipX = true;
        }
        else
        {
            Rockdet.GetComponent<SpriteRenderer>().flipX = false;
        }
        Rockdet.transform.Find("Name").GetComponent<SpriteRenderer>().sprite = namePlate[1];
        Rockdet.transform.Find("Name").transform.localPosition = new Vector2(0f, 0.75f);

        yield return new WaitForSeconds(0.5f);

        // The second volley comes from the opposite side: with random 0 it starts at x = 9.
        posX = 9;
        if (random != 0)
        {
            posX = -9;
        }
        for (int i = 0; i < 9; i++)
        {
            Instantiate(_Icicle, new Vector2(posX, Random.Range(+8.00f, 10.00f)), Quaternion.identity);

            yield return new WaitForSeconds(0.5f);
        }
        if (random == 0)
        {
            // The exit effect marks the companion's side; this object's y is still 8, so the
            // effect sits at 7.5.
            Instantiate(TeleportPrefab, new Vector2(9.00f, transform.position.y - 0.5f), Quaternion.identity);
        }
        else
        {
            Instantiate(TeleportPrefab, new Vector2(-9.00f, transform.position.y - 0.5f), Quaternion.identity);
        }
        yield return new WaitForSeconds(0.3f);

        GetComponent<SpriteRenderer>().sprite = null;
        transform.Find("Name").GetComponent<SpriteRenderer>().sprite = null;

        Destroy(Rockdet);
        Cindzy_core.isAttacking = false;
        yield return null;
    }
}
