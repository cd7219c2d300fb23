/*
 * Runs the same plasma attack timeline as _PlasmaShoot, but the side comes from the side field
 * instead of the boss position. It also uses a larger ball, a faster sweep and fewer fires. Run
 * scales the ball to 1.25 and moves it to a top corner. It then shakes the camera and sweeps the
 * ball across, spawning flames and dimming the lights, and destroys the object 3.97 s after start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using XInputDotNetPure;

public class _PlasmaShootSideForced : MonoBehaviour
{
    public GameObject Ball, Ball2, Static, Fire;
    public AudioSource sfx_charge, sfx_shock, sfx_wave;
    /// <summary>
    /// false starts the ball at (-8, 7) and sweeps it to x = 13; true mirrors both. Run first reads
    /// it 0.8 s after Start, so a spawner can still set it within that window.
    /// </summary>
    public bool side = false;
    public Sprite[] BallAnim, StaticAnim;

    void Start()
    {
        StartCoroutine(Run());
        StartCoroutine(Ball_Anim());
        StartCoroutine(Static_Anim());
    }

    IEnumerator Run()
    {
        Ball.transform.DOScale(new Vector3(1.25f, 1.25f, 1f), 0.3f).SetEase(Ease.InOutBack);
        sfx_charge.Play();
        yield return new WaitForSeconds(0.8f);
        if (side==false)
            Ball.transform.DOMove(new Vector3(-8f, 7f, 0f), 0.25f).SetEase(Ease.Linear);
        else
            Ball.transform.DOMove(new Vector3(8f, 7f, 0f), 0.25f).SetEase(Ease.Linear);
        CameraFollow.ShakeForce = 2; CameraFollow.ShakeCamera = true;
        yield return new WaitForSeconds(0.3f);
        sfx_shock.Play();
        yield return new WaitForSeconds(0.8f);
        sfx_wave.Play();
        CameraFollow.ShakeForce = 2; CameraFollow.ShakeCamera = true;
        StartCoroutine(PopFires());
        GamePad.SetVibration(PlayerIndex.One, 0.3f, 0.3f);
        // This 0.4 s sweep is only halfway done when FadeAllLights starts 0.2 s later.
        if (side == false)
            Ball.transform.DOMoveX(13, 0.4f).SetEase(Ease.Linear);
        else
            Ball.transform.DOMoveX(-13, 0.4f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(FadeAllLights());
        yield return new WaitForSeconds(0.6f);
        // Vibration has run 0.8 s, twice the sweep time here.
        GamePad.SetVibration(PlayerIndex.One, 0f, 0f);

        Ball.transform.DOScale(new Vector3(0f, 0f, 0f), 0.25f).SetEase(Ease.InOutBack);
        // Total timeline: 0.8 + 0.3 + 0.8 + 0.2 + 0.6 + 1.27 = 3.97 s.
        yield return new WaitForSeconds(1.27f);
        Destroy(gameObject);
    }

    IEnumerator PopFires()
    {
        // Six fires (i 0 to 5), one every 0.025 s, so all appear within about 0.15 s near the
        // start of the sweep, each at the ball's x at that moment.
        for (int i = 0; i <= 5; i++)
        {
            Instantiate(Fire, new Vector2(Ball.transform.position.x, 8f), Quaternion.identity);
            yield return new WaitForSeconds(0.025f);
        }
    }

    IEnumerator FadeAllLights()
    {
        // Each physics step takes 0.1 from the Ball and 0.2 from Static; only the Ball's intensity
        // ends the loop.
        while (Ball.GetComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>().intensity > 0)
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
            // BallAnim needs six sprites; one cycle takes 0.36 s.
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
            // StaticAnim needs five sprites; one cycle takes 0.35 s.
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
