/*
 * Plays a timed attack: a jump to y 13.5 that spawns the BigBang prefab at the top, a drop back
 * after 5.8 seconds, then a walk to a random side. Run sequences sprite swaps and DOTween moves,
 * then clears DarkMoony_core.isAttacking, the shared flag that also keeps Walk looping.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DarkMoony_atk_BigBang : MonoBehaviour
{
    public Sprite[] anim;
    
    public GameObject BigBang;
    public GameObject DoubleBang;
    public Sprite[] WalkAnim;
    public AudioSource jump_sfx;
    void Execute(){
        StartCoroutine(Run());
    }
    IEnumerator Run(){
        GetComponent<SpriteRenderer>().sprite = anim[0];
        yield return new WaitForSeconds(0.2f);
        jump_sfx.Play();
        GetComponent<SpriteRenderer>().sprite = anim[1];
        transform.DOMove(new Vector3(0,13.5f,0),0.3f).SetEase(Ease.OutExpo);
        // This wait is slightly shorter than the 0.3 s rise, so the prefab appears just before the
        // tween ends.
        yield return new WaitForSeconds(0.27f);
        GetComponent<SpriteRenderer>().sprite = anim[2];
        Instantiate(BigBang,new Vector3(0,14,0), Quaternion.identity);
        yield return new WaitForSeconds(5.8f);
        transform.DOMove(new Vector3(0,7.75f,0),0.4f).SetEase(Ease.InQuad);
        GetComponent<SpriteRenderer>().sprite = anim[1];
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("Walk");
        // Picks x 9 or -9 with equal odds, and the sprite is flipped only for the left side.
        float sideChose = Random.Range(0,2) == 0? 9f : - 9f;
        if(sideChose>0)
            GetComponent<SpriteRenderer>().flipX = false;
        else
             GetComponent<SpriteRenderer>().flipX = true;
        transform.DOMove(new Vector3(sideChose,7.75f,0),0.7f).SetEase(Ease.Linear);
        // From Execute to the flag clearing takes 7.77 s: 0.2 + 0.27 + 5.8 + 0.5 + 1.
        yield return new WaitForSeconds(1f);
        DarkMoony_core.isAttacking = false;
        yield return null;
    }

    IEnumerator Walk(){
        // The flag is checked once per six-frame cycle, so after it clears the walk finishes its
        // current 0.6 s cycle.
        while(DarkMoony_core.isAttacking){
            GetComponent<SpriteRenderer>().sprite = WalkAnim[0];
            yield return new WaitForSeconds(0.1f);
            GetComponent<SpriteRenderer>().sprite = WalkAnim[1];
            yield return new WaitForSeconds(0.1f);
            GetComponent<SpriteRenderer>().sprite = WalkAnim[2];
            yield return new WaitForSeconds(0.1f);
            GetComponent<SpriteRenderer>().sprite = WalkAnim[3];
            yield return new WaitForSeconds(0.1f);
            GetComponent<SpriteRenderer>().sprite = WalkAnim[4];
            yield return new WaitForSeconds(0.1f);
            GetComponent<SpriteRenderer>().sprite = WalkAnim[5];
            yield return new WaitForSeconds(0.1f);
        }
    }

    void FixedUpdate(){
    }
}
