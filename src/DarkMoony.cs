/*
 * Drives a boss that holds a fixed offset left of the camera, follows the player's height, drops
 * the floor pieces away at the start and fires a laser on a repeating cycle. Start launches two
 * coroutines: one tweens the floors down once, and the other repeats the charge-and-shoot loop
 * while bossIsAlive holds. That loop sets isCharging and isShooting. Update reads them to freeze
 * vertical tracking, and FixedUpdate reads them to pick the sprite. Setting bossIsAlive false
 * stops tracking, ends the loop at its next check and shows moveset[4].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DarkMoony : MonoBehaviour
{
    public GameObject[] floors;
    public GameObject chargeCircle;
    public GameObject laser;
    public Sprite[] moveset;
    public AudioSource sfx;
    /// <summary>
    /// Height at the last sprite switch. It only moves when the boss passes 0.05 units above or
    /// below it, so small drifts keep the current sprite.
    /// </summary>
    public float lastY;
    public bool bossIsAlive = true;
    /// <summary>
    /// Smoothed height the boss is placed at. Update eases it toward the player and holds it still
    /// while charging or shooting.
    /// </summary>
    private float cachedY;
    public bool isCharging = false;
    public bool isShooting = false;

    void Start()
    {
        cachedY = transform.position.y;
        StartCoroutine(FallingFloor());
        StartCoroutine(ChargeAndShoot());
    }

    void FixedUpdate()
    {
        if (!bossIsAlive)
        {
            // moveset needs at least five entries, because index 4 is shown both when dead and
            // while rising.
            GetComponent<SpriteRenderer>().sprite = moveset[4];
        }
        else
        {
            if (isCharging)
            {
                GetComponent<SpriteRenderer>().sprite = moveset[1];
                return;
            }
                

            if (isShooting)
            {
                GetComponent<SpriteRenderer>().sprite = moveset[1];
                return;
            }
                

            // Example: with lastY 2.00, a y of 1.94 is below 1.95, so moveset[3] is shown and
            // lastY becomes 1.94. A y of 1.97 would change nothing.
            if (transform.position.y < lastY - 0.05f)
            {
                GetComponent<SpriteRenderer>().sprite = moveset[3];
                lastY = transform.position.y;
            }
            else if (transform.position.y > lastY + 0.05f)
            {
                GetComponent<SpriteRenderer>().sprite = moveset[4];
                lastY = transform.position.y;
            }
        }

    }

    void Update()
    {
        if (!bossIsAlive) return;

        // Without the camera, the boss stays where it is for this frame.
        if (GameObject.Find("/Character/Main Camera")==null)
            return;

        Transform cameraT = GameObject.Find("/Character/Main Camera").transform;
        Transform playerT = Config.Character.transform;

        // X is locked 9 units left of the camera every frame, so only y is smoothed.
        float fixedX = cameraT.position.x - 9.0f;

        float smoothSpeed = 1.9f;
        if (!isCharging && !isShooting)
            cachedY = Mathf.Lerp(cachedY, playerT.position.y, smoothSpeed * Time.deltaTime);

        transform.position = new Vector3(
            fixedX,
            cachedY,
            transform.position.z
        );

    }

    IEnumerator FallingFloor()
    {

        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < floors.Length; i++)
        {
            // Floor i starts i × 0.15 s later, so with four floors the last begins 0.45 s after
            // the first, and each falls 15 units in 1.5 s.
            floors[i].transform.DOMoveY(floors[i].transform.position.y - 15f, 1.5f).SetDelay(i * 0.15f).SetEase(Ease.InSine);
        }
    }


    IEnumerator ChargeAndShoot()
    {
        // One cycle lasts 4 + 1.02 + 0.6 = 5.62 s: idle, then charge, then shoot.
        while (bossIsAlive)
        {
            yield return new WaitForSeconds(4f);

            isCharging = true;
            if (!bossIsAlive) yield break;
            StartCoroutine(BuildCharge());

            // Waits 1.02 s, just past the 1.0 s blink started by BuildCharge, before firing.
            yield return new WaitForSeconds(0.8f + 0.22f);

            isShooting = true;
            isCharging = false;


            if (!bossIsAlive) yield break;
            chargeCircle.transform.GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);

            // The laser spawns 1 unit right of the boss and 0.3 below it, at z 0.
            Instantiate(
                laser,
                new Vector3(
                    transform.position.x + 1f,
                    transform.position.y - 0.3f,
                    0f
                ),
                Quaternion.identity
            );


            yield return new WaitForSeconds(0.6f);
            if (!bossIsAlive) yield break;
            isShooting = false;
            chargeCircle.transform.GetComponent<SpriteRenderer>().DOFade(0f, 0.1f);
        }
    }

    

    IEnumerator BuildCharge()
    {
        if (!bossIsAlive) yield break;
        sfx.Play();
        
        // 25 yoyo loops of 0.04 s take 1.0 s. An odd loop count ends on a fade-in step, and
        // OnComplete then forces opaque white.
        chargeCircle.transform
            .GetComponent<SpriteRenderer>()
            .DOFade(1f, 0.04f)
            .SetLoops(25, LoopType.Yoyo)
            .OnComplete(() =>
            {
                if (!bossIsAlive) return;
                chargeCircle.transform
                    .GetComponent<SpriteRenderer>()
                    .color = new Color(1, 1, 1, 1f);
            });

        // Only starts the tween and returns; ChargeAndShoot does the waiting.
        yield return null;
    }
}
