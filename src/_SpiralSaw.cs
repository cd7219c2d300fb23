/*
 * Spins a saw endlessly at 22 turns per 4 seconds, pops it to full size, slides it 18 units toward
 * and across the middle in 2.75 s, then shrinks it to zero and destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class _SpiralSaw : MonoBehaviour
{
    void Start()
    {
        float direction = 18f;

        if (transform.position.x>0)
        {
            direction = 18;
        }
        else
        {
            direction = -18;
        }

        transform.DORotate(new Vector3(0, 0, 7920), 4.0f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);

        transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack);

        transform.DOMoveX(transform.position.x - direction, 2.75f).OnComplete(()=> {

            transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() => {
                Destroy(gameObject);
            });
        }).SetEase(Ease.Linear);

    }
}
