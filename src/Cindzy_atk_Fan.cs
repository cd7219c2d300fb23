/*
 * Stages a two-character attack. This object teleports to a random upper side, then a companion
 * and a fan appear beside it, and after a random delay it spins off the far edge of the screen.
 * Run drives the timeline and starts OrvolingTheSaming partway through. The spinning exit detaches
 * the "Name" child, and Run later finds it at the scene root and reattaches it. The attack ends by
 * clearing Cindzy_core.isAttacking.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Cindzy_atk_Fan : MonoBehaviour
{
    [SerializeField]
    public Sprite[] anim;
    [SerializeField]
    public Sprite[] namePlate;
    public GameObject TeleportPrefab, _SubCore, _Fan;
    private float speed;
    private void Execute()
    {
        StartCoroutine(Run());
    }
    private IEnumerator Run()
    {
        float TargetPosition = +7.25f;
        if (Random.Range(0, 2) == 0)
        {
            transform.position = new Vector2(+7.25f, +8.00f);
        }
        else
        {
            TargetPosition = -7.25f;
            transform.position = new Vector2(-7.25f, +8.00f);
        }
        float SubCorePosition = 9.75f;
        float FanPosition = 8.45f;
        // The companion and the fan go further out on the same side: at x = +7.25 the companion
        // lands at 9.75 and the fan at 8.45, and both are mirrored when x is negative.
        if (transform.position.x < 0)
        {
            SubCorePosition = -9.75f;
            FanPosition = -8.45f;
        }
        // Teleport effects appear half a unit below the body, at y = 7.5, and the 0.3 second wait
        // passes before the characters are revealed.
        Instantiate(TeleportPrefab, new Vector2(TargetPosition, transform.position.y - 0.5f), Quaternion.identity);
        Instantiate(TeleportPrefab, new Vector2(SubCorePosition, transform.position.y - 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        GetComponent<SpriteRenderer>().sprite = anim[0];
        GameObject Emeii = Instantiate(_SubCore, new Vector2(SubCorePosition, +8.00f), Quaternion.identity);
        Emeii.GetComponent<SpriteRenderer>().sprite = anim[1];
        GameObject Fan = Instantiate(_Fan, new Vector2(FanPosition, +7.75f), Quaternion.identity);

        transform.Find("Name").GetComponent<SpriteRenderer>().sprite = namePlate[0];
        transform.Find("Name").localPosition = new Vector2(0f, 0.75f);

        Emeii.transform.Find("Name").GetComponent<SpriteRenderer>().sprite = namePlate[1];

        // On the right side this object and the companion are flipped while the fan is not; the
        // left side reverses every flag.
        if (transform.position.x > 0)
        {
            GetComponent<SpriteRenderer>().flipX = true;
            Fan.GetComponent<SpriteRenderer>().flipX = false;
            Emeii.GetComponent<SpriteRenderer>().flipX = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = false;
            Fan.GetComponent<SpriteRenderer>().flipX = true;
            Emeii.GetComponent<SpriteRenderer>().flipX = false;
        }
        StartCoroutine(OrvolingTheSaming());
        // This wait starts with OrvolingTheSaming, so it covers that coroutine's 1.2 to 4 second
        // delay plus most or all of its 3 second exit tween.
        yield return new WaitForSeconds(6.5f);
        Instantiate(TeleportPrefab, new Vector2(SubCorePosition, transform.position.y - 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        Destroy(Emeii);
        // Killing tweens stops the rotation loop, which repeats without end unless the move
        // tween's completion has already killed it.
        transform.DOKill();
        transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        GetComponent<SpriteRenderer>().sprite = null;

        // The leading slash limits the search to root objects, which is where OrvolingTheSaming
        // left the name plate.
        GameObject.Find("/Name").transform.parent = transform;
        transform.Find("Name").transform.localPosition = new Vector2(0f, 0.75f);
        transform.Find("Name").GetComponent<SpriteRenderer>().sprite = null;
        Cindzy_core.isAttacking = false;
        yield return null;
    }
    private IEnumerator OrvolingTheSaming()
    {
        yield return new WaitForSeconds(Random.Range(1.2f, 4f));
        GameObject Name = transform.Find("Name").gameObject;
        Name.transform.parent = null;
        GetComponent<SpriteRenderer>().sprite = anim[2];

        if (transform.position.x > 0)
        {
            // On the right, the body and name plate both ease toward x = -40, off screen. The
            // rotation adds 1840 degrees, about five turns, every 2 seconds, looping incrementally
            // without end.
            Name.transform.DOMoveX(-40f, 3f).SetEase(Ease.InSine);
            transform.DOMoveX(-40f, 3f).SetEase(Ease.InSine).OnComplete(() => { transform.DOKill(); transform.localRotation = Quaternion.Euler(0f, 0f, 0f); });
            transform.DORotate(new Vector3(0f, 0f, +1840f), 2f, RotateMode.FastBeyond360).SetEase(Ease.InSine).SetLoops(-1, LoopType.Incremental);
        }
        else
        {
            Name.transform.DOMoveX(+40f, 3f).SetEase(Ease.InSine);
            transform.DOMoveX(+40f, 3f).SetEase(Ease.InSine).OnComplete(() => { transform.DOKill(); transform.localRotation = Quaternion.Euler(0f, 0f, 0f); }); ;
            transform.DORotate(new Vector3(0f, 0f, -1840f), 2f, RotateMode.FastBeyond360).SetEase(Ease.InSine).SetLoops(-1, LoopType.Incremental);
        }
    }
}
