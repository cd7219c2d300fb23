/*
 * Sends the object across to the far side: from the right half it shows ToTheLeft and moves to
 * (-9, 9.5), otherwise it shows ToTheRight and moves to (9, 9.5), each move taking 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class _WatsonCindzy : MonoBehaviour
{
    // Start is called before the first frame update

    public GameObject ToTheRight;
    public GameObject ToTheLeft;
    public Sprite[] Anim;
    void Start()
    {
        StartCoroutine(Run());
    }

    IEnumerator Run(){
        GameObject ChosenSide;
        if(transform.position.x > 0){
            ToTheLeft.SetActive(true);
            ChosenSide = ToTheLeft;
            transform.DOMove(new Vector2(-9,9.5f),2f).SetEase(Ease.Linear);
            
        }
        else{
            ToTheRight.SetActive(true);
            ChosenSide = ToTheRight;
            transform.DOMove(new Vector2(9,9.5f),2f).SetEase(Ease.Linear);
            
        }
        // Cycles the chosen child's frames at 0.08 s each, and this loop has no exit of its own.
        while(true) {
            for(int i = 0;  i < Anim.Length; i++){ 
                ChosenSide.GetComponent<SpriteRenderer>().sprite = Anim[i];
                yield return new WaitForSeconds(0.08f);
            }
        }
    }
}
