/*
 * Pops a protective object in and out: Awake zeroes its scale, then it grows to 1.5, holds and
 * shrinks back to zero, destroying itself when the shrink finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ProtectYarn : MonoBehaviour
{
    public AudioSource protectON;
    public AudioSource protectOFF;

    private void Awake()
    {
         transform.localScale = new Vector3(0, 0, 1);
    }

    void Start()
    {
        StartCoroutine(AnimateYarn());
    }

    IEnumerator AnimateYarn()
    {
        protectON.Play();
        transform.DOScale(new Vector3(1.5f,1.5f,1f), 0.8f).SetEase(Ease.InOutBack);
        // Counted from the start of the 0.8 s grow, so full size holds for about 1.3 s.
        yield return new WaitForSeconds(2.1f);

        protectOFF.Play();
        transform.DOScale(new Vector3(0,0, 1f), 0.8f).SetEase(Ease.InOutBack).OnComplete(() =>
        {
            Destroy(gameObject);
        });

    }
}
