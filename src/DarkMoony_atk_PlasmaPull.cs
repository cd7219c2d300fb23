using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering;
using DG.Tweening;
using XInputDotNetPure;


/*
    * Description: This script controls pulls inward.
*/
public class DarkMoony_atk_PlasmaPull : MonoBehaviour
{
    public Sprite[] anim;
    public GameObject plasma;
    public AudioSource sfx;
    public AudioSource jump_sfx;
    public Sprite[] WalkAnim;
    public AudioClip sfx_bzz;
    public AudioClip sfx_brreshshshhhhh;

    void Execute()
    {
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        //! Step: 1 | Charge up plasma core
        this.GetComponent<SpriteRenderer>().sprite = anim[0];   //┌-- Boss charging
        yield return new WaitForSeconds(0.2f);                  //└-- Wait

        //┌-- Jump Effect
        jump_sfx.Play();

        this.GetComponent<SpriteRenderer>().sprite = anim[1];       //-- Changes the sprite to pointing finger up

        this.transform.DOMove(new Vector3(0, 13.5f, 0), 0.3f)       //|-- Jump Effect
        .SetEase(Ease.OutExpo);                                     //└-- Fast Acceleration then Slows down

        // This sprite is set at once, without waiting for the 0.3 s jump tween, so it replaces the
        // pointing-up sprite on the same frame.
        this.GetComponent<SpriteRenderer>().sprite = anim[2];       //-- Changes the sprite to point forward 

        sfx.clip = sfx_bzz;
        sfx.Play();
        GameObject plasmaBall = Instantiate(plasma, new Vector3(0, 15f, 0), Quaternion.identity);
        // Only the Ball child is scaled, so the plasma root keeps its size and the pull radius
        // follows the Ball's scale alone.
        plasmaBall.transform.Find("Ball").transform.DOScale(new Vector3(1, 1, 1), 0.5f)//! Ball Grow
        .SetEase(Ease.InOutBack);
        yield return new WaitForSeconds(1.2f);                  //└-- Wait
        plasmaBall.transform.DOMoveY(7f, 0.5f)                  //└-- Lower Plasma Ball
        .SetEase(Ease.InSine);
        yield return new WaitForSeconds(0.5f);                  //└-- Wait



        sfx.clip = sfx_brreshshshhhhh;
        sfx.Play();
        //┌-- Make Screen Shake using DOTween
        if (GameObject.Find("/Character/Main Camera/Component") != null)
        {
            GameObject.Find("/Character/Main Camera/Component").transform.DOShakePosition(8f, new Vector3(0.2f, 0.2f, 0), 20, 90, false, false)
                .OnComplete(() => { GameObject.Find("/Character/Main Camera/Component")!.transform.localPosition = new Vector2(0, 0); });
        }

        // The pull lasts 8 s, matching the shake and the growth tween; the ball's scale rises from
        // 1 to 9, so the pull radius widens from 8 to 72 units.
        StartCoroutine(PlasmaPullEffect(plasmaBall.transform, 8f, 8f, 42, 120));//┌-- Make Player be Pulled
        GamePad.SetVibration(PlayerIndex.One, 0.5f, 0.5f);                      //|-- Set Vibration

        plasmaBall.transform.Find("Ball").transform.DOScale(new Vector3(9.0f, 9.0f, 1), 8)//|-- Ball Grow
        .SetEase(Ease.Linear);
        //--------------
        yield return new WaitForSeconds(8.0f);                  //└-- Wait

        plasmaBall.transform.Find("Ball").transform.DOScale(new Vector3(0, 0, 0), 1)//└-- Ball Shrink
        .SetEase(Ease.Linear);
        // Vibration is stopped both before and after the 1 s wait because PlasmaPullEffect keeps
        // setting it on every physics step and may still be running.
        GamePad.SetVibration(PlayerIndex.One, 0f, 0f);          //└-- Stop Vibration
        yield return new WaitForSeconds(1f);                    //└-- Wait
        GamePad.SetVibration(PlayerIndex.One, 0f, 0f);          //└-- Stop Vibration
        // Destroying the plasma also destroys the Ball that PlasmaPullEffect reads; that loop
        // checks the ball each step and then stops applying force.
        Destroy(plasmaBall);                                    //└-- Destroy the condensed plasma core
        this.transform.DOMove(new Vector3(0, 7.75f, 0), 0.4f)   //└-- Move To Ground Level
        .SetEase(Ease.InQuad);                                      //└-- Accelerates downward
        this.GetComponent<SpriteRenderer>().sprite = anim[1];       //-- Changes the sprite to pointing finger up
        yield return new WaitForSeconds(0.5f);                  //└-- Wait

        //! Step: 7 | Go towards final offscreen location
        //┌- Walk Towards final Location
        StartCoroutine("Walk");

        // Random.Range(0, 2) returns 0 or 1, so each side is equally likely; right (x = 9) is
        // unflipped and left is flipped.
        float xPos = (Random.Range(0, 2) == 0) ? 9 : -9;
        if (xPos > 0)
        {
            this.GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            this.GetComponent<SpriteRenderer>().flipX = true;
        }

        this.transform.DOMove(new Vector3(xPos, 7.75f, 0), 0.7f)     //-- Move to the left or right side of the screen
        .SetEase(Ease.Linear);                                      //└-- Constant speed
        //└-------------------

        yield return new WaitForSeconds(1);                     //└-- Wait 1 second
        //! Finish Move going to the left or right side
        DarkMoony_core.isAttacking = false;
        yield return null;
    }



    IEnumerator Walk()
    {
        // The flag is only checked every 0.6 s, so the walk can run up to that long after the
        // attack ends.
        while (DarkMoony_core.isAttacking)
        {
            //┌-- Walking effect
            this.GetComponent<SpriteRenderer>().sprite = WalkAnim[0];   //|
            yield return new WaitForSeconds(0.1f);                      //|
            this.GetComponent<SpriteRenderer>().sprite = WalkAnim[1];   //|
            yield return new WaitForSeconds(0.1f);                      //|
            this.GetComponent<SpriteRenderer>().sprite = WalkAnim[2];   //|
            yield return new WaitForSeconds(0.1f);                      //|
            this.GetComponent<SpriteRenderer>().sprite = WalkAnim[3];   //|
            yield return new WaitForSeconds(0.1f);                      //|
            this.GetComponent<SpriteRenderer>().sprite = WalkAnim[4];   //|
            yield return new WaitForSeconds(0.1f);                      //|
            this.GetComponent<SpriteRenderer>().sprite = WalkAnim[5];   //|
            yield return new WaitForSeconds(0.1f);                      //|
            //└-------------------
        }
    }

    /*
    * Description: Makes the player pull towards the plasma core
    */
    IEnumerator PlasmaPullEffect(Transform plasmaCenter, float duration, float basePullRadius, float minPull, float maxPull)
    {
        float timer = 0.0f;
        GameObject player = Config.Character; // Reference to the player
        Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
        Transform ball = plasmaCenter.Find("Ball"); // Reference to the "Ball" child

        // The timer advances by fixedDeltaTime once per physics step, so duration counts physics
        // time.
        while (timer < duration)
        {
            // The player, its body or the ball may be destroyed during the pull; those steps are
            // skipped, but the timer keeps running.
            if (player != null && rb != null && ball != null)
            {

                GamePad.SetVibration(PlayerIndex.One, 0.5f, 0.5f);
                // Dynamically calculate the pull radius based on the ball's scale
                float pullRadius = basePullRadius * ball.localScale.x;

                // Calculate distance from plasma core to player
                float distance = Mathf.Abs(plasmaCenter.position.x - player.transform.position.x);

                // At distance 0 the sign below is 0, so no force is applied when the player stands
                // exactly at the centre.
                if (distance < pullRadius)
                {
                    // Normalize the distance to scale pull strength
                    float distanceFactor = 1 - (distance / pullRadius);
                    float pullStrength = Mathf.Lerp(minPull, maxPull, distanceFactor);

                    // Determine direction of pull (only X-axis)
                    float direction = Mathf.Sign(plasmaCenter.position.x - player.transform.position.x);

                    // Apply force toward the plasma core (only on X-axis)
                    rb.AddForce(new Vector2(direction * pullStrength, 0));
                }
            }

            timer += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
    }
}
