/*
 * Animates a projectile's Ball and Static sprites, and while DarkMoony_core.isAttacking is set,
 * pulls its Rigidbody2D sideways toward plasmaCenter. Only the x distance counts. The pull grows
 * linearly from minPullStrength at the edge of pullRadius to maxPullStrength at the center. Both
 * animation loops stop on their own once their object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class _Projectilez : MonoBehaviour
{
    public GameObject Ball, Static;
    public Sprite[] BallAnim, StaticAnim;


    public Transform plasmaCenter;       // сюда ставится PlasmaShoot
    public float maxPullStrength = 30f;  // максимальная сила притяжения
    public float minPullStrength = 5f;   // минимальная сила притяжения
    public float pullRadius = 8f;        // радиус притяжения
    /// <summary>
    /// Must be assigned whenever the pull can run, since FixedUpdate applies the force to it.
    /// </summary>
    public Rigidbody2D rb;               // ссылка на Rigidbody2D

    void Start()
    {
        StartCoroutine(Ball_Anim());
        StartCoroutine(Static_Anim());
    }

    void FixedUpdate()
    {
        // Both conditions are checked every physics step, so the pull starts and stops with the
        // attack flag.
        if (plasmaCenter != null && DarkMoony_core.isAttacking)
        {
            // Vertical distance is ignored, so the pull acts in a vertical band 2 × pullRadius
            // wide, centered on plasmaCenter.
            float distance = Mathf.Abs(plasmaCenter.position.x - transform.position.x);

            if (distance < pullRadius)
            {
                // Чем ближе, тем сильнее
                float ratio = 1f - (distance / pullRadius);
                // Example with the field defaults: distance 2 gives ratio 0.75 and strength 5 +
                // 0.75 × 25 = 23.75. Distance 8 or more gives no force at all.
                float strength = Mathf.Lerp(minPullStrength, maxPullStrength, ratio);

                // Mathf.Sign returns 1 for zero, so a body exactly at the center is pushed toward
                // +x at full strength.
                float dir = Mathf.Sign(plasmaCenter.position.x - transform.position.x);
                // Added every physics step with the default ForceMode2D.Force, so the push is
                // continuous rather than an impulse.
                rb.AddForce(new Vector2(dir * strength, 0));
            }
        }
    }

    // ——— Анимации ———
    IEnumerator Ball_Anim()
    {
        // Unity's null check is true once Ball is destroyed. The check before each frame ends the
        // coroutine without touching the destroyed object.
        while (Ball != null)
        {
            if (Ball == null) yield break;
            Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[0];
            yield return new WaitForSeconds(0.06f);

            if (Ball == null) yield break;
            Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[1];
            yield return new WaitForSeconds(0.06f);

            if (Ball == null) yield break;
            Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[2];
            yield return new WaitForSeconds(0.06f);

            if (Ball == null) yield break;
            Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[3];
            yield return new WaitForSeconds(0.06f);

            if (Ball == null) yield break;
            Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[4];
            yield return new WaitForSeconds(0.06f);

            if (Ball == null) yield break;
            Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[5];
            yield return new WaitForSeconds(0.06f);
        }
    }


    IEnumerator Static_Anim()
    {
        // Same pattern for Static: five frames at 0.07 s, ending once Static is destroyed.
        while (Static != null)
        {
            if (Static == null) yield break;
            Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[0];
            yield return new WaitForSeconds(0.07f);

            if (Static == null) yield break;
            Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[1];
            yield return new WaitForSeconds(0.07f);

            if (Static == null) yield break;
            Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[2];
            yield return new WaitForSeconds(0.07f);

            if (Static == null) yield break;
            Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[3];
            yield return new WaitForSeconds(0.07f);

            if (Static == null) yield break;
            Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[4];
            yield return new WaitForSeconds(0.07f);
        }
    }



}
