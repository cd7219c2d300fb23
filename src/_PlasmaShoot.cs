/*
 * Plays one plasma attack from spawn to self-destruction on a fixed timeline. Run scales the ball
 * in and moves it to the top corner on the boss's side. It then shakes the camera through
 * CameraFollow's static fields and sweeps the ball across while PopFires drops flames along its
 * path and FadeAllLights dims both lights. Controller vibration for player one runs during the
 * sweep. Ball_Anim and Static_Anim cycle sprites independently until the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using XInputDotNetPure;

public class _PlasmaShoot : MonoBehaviour
{
    public GameObject Ball, Static, Fire;
    public AudioSource sfx_charge, sfx_shock, sfx_wave;
    public Sprite[] BallAnim, StaticAnim;

    void Start()
    {
        StartCoroutine(Run());
        StartCoroutine(Ball_Anim());
        StartCoroutine(Static_Anim());
    }

    IEnumerator Run()
    {
        Ball.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.InOutBack);
        sfx_charge.Play();
        yield return new WaitForSeconds(0.8f);
        // The side is read from /Boss5. Left of x = 0, the ball starts at (-8, 7) and later sweeps
        // to x = 13; otherwise both are mirrored.
        if (GameObject.Find("/Boss5").transform.position.x<0)
             Ball.transform.DOMove(new Vector3(-8f, 7f, 0f), 0.25f).SetEase(Ease.Linear);
        else
            Ball.transform.DOMove(new Vector3(8f, 7f, 0f), 0.25f).SetEase(Ease.Linear);
        // Setting the static fields again later restarts the shake for the wave.
        CameraFollow.ShakeForce = 2; CameraFollow.ShakeCamera = true;
        yield return new WaitForSeconds(0.3f);
        sfx_shock.Play();
        yield return new WaitForSeconds(0.8f);
        sfx_wave.Play();
        CameraFollow.ShakeForce = 2; CameraFollow.ShakeCamera = true;
        StartCoroutine(PopFires());
        // Vibration lasts 0.2 + 0.6 = 0.8 s before Run turns it off.
        GamePad.SetVibration(PlayerIndex.One, 0.3f, 0.3f);
        if (GameObject.Find("/Boss5").transform.position.x < 0)
            Ball.transform.DOMoveX(13, 0.6f).SetEase(Ease.Linear);
        else
            Ball.transform.DOMoveX(-13, 0.6f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(FadeAllLights());
        yield return new WaitForSeconds(0.6f);
        GamePad.SetVibration(PlayerIndex.One, 0f, 0f);

        Ball.transform.DOScale(new Vector3(0f, 0f, 0f), 0.25f).SetEase(Ease.InOutBack);
        // Final wait after the shrink; the whole timeline is 0.8 + 0.3 + 0.8 + 0.2 + 0.6 + 1.27 =
        // 3.97 s.
        yield return new WaitForSeconds(1.27f);
        Destroy(gameObject);
    }

    IEnumerator PopFires()
    {
        // i runs 0 through 11, giving twelve fires, one every 0.0413 s. That is about 0.5 s in
        // all, inside the ball's 0.6 s sweep. Each fire is placed at the ball's current x and at y
        // 8.
        for (int i = 0; i <= 11; i++)
        {
            Instantiate(Fire, new Vector2(Ball.transform.position.x, 8f), Quaternion.identity);
            yield return new WaitForSeconds(0.0413f);
        }
    }

    IEnumerator FadeAllLights()
    {
        // Each physics step takes 0.1 from the Ball and 0.2 from Static. Only the Ball's intensity
        // ends the loop, so with the Ball at 1, about ten steps run and Static drops by about 2.
        while (Ball.GetComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>().intensity>0)
        {
            Ball.GetComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>().intensity -= 0.1f;
            Static.GetComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>().intensity -= 0.2f;
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator Ball_Anim()
    {
        while (true)
        {
            // BallAnim needs six sprites at 0.06 s each, a 0.36 s cycle.
            Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[0];
            yield return new WaitForSeconds(0.06f);
            Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[1];
            yield return new WaitForSeconds(0.06f);
            Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[2];
            yield return new WaitForSeconds(0.06f);
            Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[3];
            yield return new WaitForSeconds(0.06f);
            Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[4];
            yield return new WaitForSeconds(0.06f);
            Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[5];
            yield return new WaitForSeconds(0.06f);
        }
    }

    IEnumerator Static_Anim()
    {
        while (true)
        {
            // StaticAnim needs five sprites at 0.07 s each, a 0.35 s cycle.
            Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[0];
            yield return new WaitForSeconds(0.07f);
            Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[1];
            yield return new WaitForSeconds(0.07f);
            Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[2];
            yield return new WaitForSeconds(0.07f);
            Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[3];
            yield return new WaitForSeconds(0.07f);
            Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[4];
            yield return new WaitForSeconds(0.07f);
        }
    }
}
