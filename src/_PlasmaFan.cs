/*
 * Spawns a fan that pushes objects through an AreaEffector2D for a few seconds and then removes
 * itself. Run scales it in and reads the x of /Boss5 to pick a side. It then enables the matching
 * pusher and ramps its force while playing the start-up frames, before handing the sprite to Loop.
 * After 5.4 s the fan shrinks, is moved to (99, 99, 99) and is destroyed 3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class _PlasmaFan : MonoBehaviour
{
    public Sprite[] anim;
    public Sprite[] animLoop;
    public GameObject PushTopRight;
    public GameObject PushTopLeft;

    void Start()
    {
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        transform.DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetEase(Ease.InOutBack);
        yield return new WaitForSeconds(0.3f);
        GameObject CurrentPusher;
        // With the boss at x > 0, the sprite is mirrored and the left pusher gets negative force.
        // Otherwise the right pusher gets positive force.
        if (GameObject.Find("/Boss5").transform.position.x>0)
        {
            GetComponent<SpriteRenderer>().flipX = true;
           PushTopLeft.SetActive(true);
            CurrentPusher = PushTopLeft;
        } else
        {
            GetComponent<SpriteRenderer>().flipX = false;
            PushTopRight.SetActive(true);
            CurrentPusher = PushTopRight;
        }
            

        // Force starts at zero and changes by 9 × i per frame. With ten frames it reaches 405 (9 ×
        // 45), and is then set outright to ±600.
        CurrentPusher.GetComponent<AreaEffector2D>().forceMagnitude = 0f;
        for (int i = 0; i < anim.Length; i++)
        {
            GetComponent<SpriteRenderer>().sprite = anim[i];
            yield return new WaitForSeconds(0.05f);
            // The boss position is read again each frame, so the sign follows where the boss is
            // now, not where it was when the pusher was chosen.
            if (GameObject.Find("/Boss5").transform.position.x > 0)
            {
                CurrentPusher.GetComponent<AreaEffector2D>().forceMagnitude -= (9 * i);
            }
            else
            {
                CurrentPusher.GetComponent<AreaEffector2D>().forceMagnitude += (9 * i);
            }
        }
        if (GameObject.Find("/Boss5").transform.position.x > 0)
        {
            CurrentPusher.GetComponent<AreaEffector2D>().forceMagnitude = -600;
        }
        else
        {
            CurrentPusher.GetComponent<AreaEffector2D>().forceMagnitude = 600;
        }


        // Loop never exits by itself; it ends when Destroy removes the object, since Unity stops a
        // destroyed object's coroutines.
        StartCoroutine(Loop());

        yield return new WaitForSeconds(5.4f);
        transform.DOScale(new Vector3(0f, 0f, 1f), 0.4f).SetEase(Ease.InOutBack);
        transform.position= new Vector3(99,99,99);
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }


    IEnumerator Loop()
    {
        while (true)
        {
            // animLoop needs at least seven sprites; one cycle lasts 7 × 0.05 = 0.35 s.
            GetComponent<SpriteRenderer>().sprite = animLoop[0];
            yield return new WaitForSeconds(0.05f);
            GetComponent<SpriteRenderer>().sprite = animLoop[1];
            yield return new WaitForSeconds(0.05f);
            GetComponent<SpriteRenderer>().sprite = animLoop[2];
            yield return new WaitForSeconds(0.05f);
            GetComponent<SpriteRenderer>().sprite = animLoop[3];
            yield return new WaitForSeconds(0.05f);
            GetComponent<SpriteRenderer>().sprite = animLoop[4];
            yield return new WaitForSeconds(0.05f);
            GetComponent<SpriteRenderer>().sprite = animLoop[5];
            yield return new WaitForSeconds(0.05f);
            GetComponent<SpriteRenderer>().sprite = animLoop[6];
            yield return new WaitForSeconds(0.05f);

        }
        
    }


}
