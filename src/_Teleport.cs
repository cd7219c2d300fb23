/*
 * Plays its sprite frames once at 0.06 s each, holds the last frame for a second, then destroys
 * itself, so ten frames give about 1.6 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _Teleport : MonoBehaviour
{
    public Sprite[] anim;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(animate());
    }

    IEnumerator animate(){
        for(int i = 0; i < anim.Length; i++){
            GetComponent<SpriteRenderer>().sprite = anim[i];
            yield return new WaitForSeconds(0.06f);
        }
        yield return new WaitForSeconds(1);
        Destroy(gameObject);

    }
}
