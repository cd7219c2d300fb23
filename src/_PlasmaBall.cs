/*
 * Drives a plasma-ball attack with three coroutines started together. Run sequences movement,
 * sounds, camera shake and vibration, while Ball_Anim and Static_Anim loop sprite frames until the
 * object is destroyed, which also ends them. The ball grows in and moves to x=−8 or 8 at height 7,
 * depending on which side of the origin the /Boss object is on. It then crosses to ±13 on the
 * opposite side. During the crossing, PopFires spawns Fire prefabs under the ball's current x, and
 * FadeAllLights dims both Light2D components.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using XInputDotNetPure;
using UnityEngine.Experimental.Rendering.Universal;

public class _PlasmaBall : MonoBehaviour {

    public GameObject Ball;
    public GameObject Static;
    public GameObject Fire;

    public AudioSource sfx_charge;
    public AudioSource sfx_shock;
    public AudioSource sfx_wave;

    public Sprite[] BallAnim;
    public Sprite[] StaticAnim;

    void Start () {
        StartCoroutine(Run());
        StartCoroutine(Ball_Anim());
        StartCoroutine(Static_Anim());
    }

    IEnumerator Run() {
        Ball.transform.DOScale(new Vector3(1f,1f,1f),0.30f).SetEase(Ease.InOutBack);
        sfx_charge.Play();
        yield return new WaitForSeconds(0.8f);
        // A boss left of the origin sends the ball to the left edge and later sweeps it right to
        // 13; the other case mirrors this. /Boss is looked up again at the sweep.
        if(GameObject.Find("/Boss").transform.position.x < 0)
        {
            Ball.transform.DOMove(new Vector3(-8f,7f,0f),0.3f,false).SetEase(Ease.Linear);
        }
        else
        {
            Ball.transform.DOMove(new Vector3(8f,7f,0f),0.3f,false).SetEase(Ease.Linear);
        }
        
        // Set again when the wave starts, so each stage triggers its own shake.
        CameraFollow.ShakeForce = 2;
        CameraFollow.ShakeCamera = true;
        yield return new WaitForSeconds(0.3f);
        sfx_shock.Play();
        yield return new WaitForSeconds(0.8f);
        sfx_wave.Play();
        CameraFollow.ShakeForce = 2;
        CameraFollow.ShakeCamera = true;
        StartCoroutine(PopFires());
        GamePad.SetVibration(PlayerIndex.One, 0.3f, 0.3f);
        if(GameObject.Find("/Boss").transform.position.x < 0)
        {
            // From −8 to 13 is 21 units in 0.6 s, about 35 units per second.
            Ball.transform.DOMoveX(13f,0.6f,false).SetEase(Ease.Linear);
        }
        else
        {
            Ball.transform.DOMoveX(-13f,0.6f,false).SetEase(Ease.Linear);
        }
        yield return new WaitForSeconds(0.2f);

        // The fade starts 0.2 s into the 0.6 s sweep, so the lights dim while fires are still
        // being spawned.
        StartCoroutine(FadeAllLights());

        yield return new WaitForSeconds(0.6f);
        GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
        Ball.transform.DOScale(new Vector3(0f,0f,0f),0.25f).SetEase(Ease.InOutBack);

        // Leaves time for the 0.25 s shrink and for the spawned fires before destroying the
        // object.
        yield return new WaitForSeconds(1.27f);

        Destroy(gameObject);
    }

    IEnumerator PopFires() {
        // Using <= spawns 11 fires with ten gaps of 0.0413 s, about 0.41 s in all. Each fire is
        // placed at y=8 at the ball's x at that moment, which spreads them along the sweep.
        for (int i=0; i<=10; i++) {
            Instantiate(Fire,new Vector2(Ball.transform.position.x, 8),Quaternion.identity);
            yield return new WaitForSeconds(0.0413f);
        }
    }

    IEnumerator FadeAllLights() {
        // The loop stops when the ball's light reaches zero or below; from an intensity of 1 that
        // takes about 10 fixed steps. The Static light loses 0.2 per step over the same steps.
        while (Ball.GetComponent<Light2D>().intensity > 0) {
            Ball.GetComponent<Light2D>().intensity -= 0.1f;
            Static.GetComponent<Light2D>().intensity -= 0.2f;
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator Ball_Anim() {
        while (true) {
            // Needs six BallAnim sprites (a 0.36 s cycle); Static_Anim below needs five StaticAnim
            // sprites at 0.07 s each.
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

    IEnumerator Static_Anim() {
        while (true) {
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
