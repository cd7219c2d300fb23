using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using XInputDotNetPure;

/*
    * Description: This script creates a explosion.
*/
public class DarkMoony_atk_Explosion : MonoBehaviour
{
    public Sprite[] anim;
    public GameObject BigBang;
    public Sprite[] WalkAnim;
    public AudioSource jump_sfx;
    public AudioSource sfx_explosion;

    /// <summary>
    /// Execute has no caller in this file; each call starts a separate run of the attack.
    /// </summary>
    void Execute()
    {
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        //! Step: 1 | Charge up and jump
        this.GetComponent<SpriteRenderer>().sprite = anim[0];       //┌-- Boss charging
        yield return new WaitForSeconds(0.2f);                      //|
                                                                    //|
                                                                    //|-- Jump sound
        jump_sfx.Play();                                            //└------------------
        this.GetComponent<SpriteRenderer>().sprite = anim[1];       //-- Changes the sprite to pointing finger up

        // The 0.3 s tween is still easing out when the 0.27 s wait below ends, so the next sprite
        // change lands just before the jump settles.
        this.transform.DOMove(new Vector3(0, 13.5f, 0), 0.3f)       //|-- Jump Effect
        .SetEase(Ease.OutExpo);                                     //└-- Fast Acceleration then Slows down

        yield return new WaitForSeconds(0.27f);                     //└-- Wait

        //┌-- Boss charging
        this.GetComponent<SpriteRenderer>().sprite = anim[2];       //|

        //┌- Explosion spawn
        sfx_explosion.Play();                                       //| Play the sfx of the explosion
        yield return new WaitForSeconds(2.3f);                      //└-- Wait

        // The blast spawns 2.3 s after its sound starts, so the audio leads the visual.
        Instantiate(BigBang, new Vector3(0, 19.38f, 0), Quaternion.identity);
        yield return new WaitForSeconds(1.2f);                      //└-- Wait
        //Falling Down

        this.transform.DOMove(new Vector3(0, 7.75f, 0), 0.4f)       //|-- Fall Effect
        .SetEase(Ease.InQuad);                                      //└-- Accelerates downward
        this.GetComponent<SpriteRenderer>().sprite = anim[1];       //--└ Changes the sprite to pointing finger up

        //! Continue
        yield return new WaitForSeconds(0.5f);                      //└-- Wait

        // Walk loops while isAttacking is true, so it keeps cycling frames until the flag is
        // cleared at the end of Run.
        StartCoroutine("Walk");
        // Random.Range(0, 2) returns 0 or 1, giving an even chance of each side.
        float xPos = (Random.Range(0, 2) == 0) ? 9 : -9;
        if (xPos > 0)
        {
            // Moving right (x = 9) leaves the sprite unflipped and moving left flips it, so the
            // boss faces the way it walks.
            this.GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            this.GetComponent<SpriteRenderer>().flipX = true;
        }

        this.transform.DOMove(new Vector3(xPos, 7.75f, 0), 0.7f)     //-- Move to the left or right side of the screen
        .SetEase(Ease.Linear);                                      //└-- Constant speed


        // The 1 s wait covers the 0.7 s walk with 0.3 s to spare before the attack ends.
        yield return new WaitForSeconds(1);                         //└-- Wait 1 second
        //! Finish Move going to the left or right side of the screen
        DarkMoony_core.isAttacking = false;
        yield return null;
    }

    IEnumerator Walk()
    {
        // Each pass shows six frames at 0.1 s, so the flag is only checked every 0.6 s and the
        // walk can outlast the attack by up to that much.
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


    void FixedUpdate()
    {
    }
}
