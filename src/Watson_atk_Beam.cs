/*
 * Plays a beam attack once Execute starts Run. Run chooses a side from the object's x, shows
 * Angry, then Charge on Beam, then Shoot while Repeat stretches one scale unit per physics step
 * and End is kept at its tip. Beam then slides away until its world x passes 50 on the far side.
 * Finally everything is hidden, rumble stops, the object is parked high at x ±9 and
 * Watson_core.isAttacking is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;

public class Watson_atk_Beam : MonoBehaviour
{
    public Sprite Angry;
    public Sprite Charge;
    public Sprite Shoot;

    public GameObject Beam;
    public GameObject Repeat;
    public GameObject End;
    public AudioSource sfx;
    void Execute()
    {
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        Beam.SetActive(false);
        Repeat.SetActive(false);
        End.SetActive(false);
        bool isRight = false;
        // flipX defaults to true and is turned off only for positive x, so x of exactly 0 counts
        // as the left side.
        GetComponent<SpriteRenderer>().flipX = true;
        if (transform.position.x > 0) { isRight = true;  GetComponent<SpriteRenderer>().flipX = false; }
        GetComponent<SpriteRenderer>().sprite = Angry;
        sfx.Play();
        yield return new WaitForSeconds(0.4f);

        GamePad.SetVibration(PlayerIndex.One, 0.03f, 0.03f);
        Beam.GetComponent<SpriteRenderer>().sprite = Charge;
        if (isRight)
        {
            Beam.GetComponent<SpriteRenderer>().flipX = true;
            // Beam sits 2 units toward the side it fires at and 1 unit below the object.
            Beam.transform.localPosition = new Vector3( - 2, -1, 0);
            Repeat.transform.localPosition = new Vector3(1, 0, 0);
            // Repeat starts at zero width so the beam grows from nothing.
            Repeat.transform.localScale = new Vector3(0, 1, 1);
            End.transform.localPosition = new Vector3(1, 0, 0);
            End.GetComponent<SpriteRenderer>().flipX = true;
        }
        else
        {
            Beam.GetComponent<SpriteRenderer>().flipX = false;
            Beam.transform.localPosition = new Vector3( + 2, -1, 0);
            Repeat.transform.localPosition = new Vector3(-1, 0, 0);
            Repeat.transform.localScale = new Vector3(0, 1, 1);
            End.transform.localPosition = new Vector3(-1, 0, 0);
            End.GetComponent<SpriteRenderer>().flipX = false;
        }
        Beam.SetActive(true);
        yield return new WaitForSeconds(0.2f);

        GamePad.SetVibration(PlayerIndex.One, 1f, 1f);
        Beam.GetComponent<SpriteRenderer>().sprite = Shoot;
        Repeat.SetActive(true);
        End.SetActive(true);
        if (isRight)
        {
            // On this side the scale goes negative to extend leftward: 60 physics steps take it
            // from 0 to -60.
            while (Repeat.transform.localScale.x>-60)
            {
                // Rumble is set again on every step, at full strength while the beam grows and 0.2
                // while it slides.
                GamePad.SetVibration(PlayerIndex.One, 1f, 1f);
                Repeat.transform.localScale = new Vector3(Repeat.transform.localScale.x - 1, 1, 1);
                // bounds.size.x is a non-negative width, so it is subtracted here and added on the
                // other side; the 0.1 pulls End back onto the body.
                End.transform.localPosition = new Vector3(Repeat.transform.localPosition.x - Repeat.GetComponent<SpriteRenderer>().bounds.size.x+0.1f, 0, 0);
                yield return new WaitForFixedUpdate();
            }

            // Beam moves one local unit per physics step until its world x passes -50.
            while (Beam.transform.position.x > -50)
            {
                GamePad.SetVibration(PlayerIndex.One, 0.2f, 0.2f);
                Beam.transform.localPosition = new Vector3(Beam.transform.localPosition.x - 1, -1, 0);
                yield return new WaitForFixedUpdate();
            }
        }
        else 
        {
            while (Repeat.transform.localScale.x < 60)
            {
                GamePad.SetVibration(PlayerIndex.One, 1f, 1f);
                Repeat.transform.localScale = new Vector3(Repeat.transform.localScale.x +1, 1, 1);
                End.transform.localPosition = new Vector3(Repeat.transform.localPosition.x + Repeat.GetComponent<SpriteRenderer>().bounds.size.x-0.1f, 0, 0);
                yield return new WaitForFixedUpdate();
            }

            while (Beam.transform.position.x < 50)
            {
                GamePad.SetVibration(PlayerIndex.One, 0.2f, 0.2f);
                Beam.transform.localPosition = new Vector3(Beam.transform.localPosition.x + 1, -1, 0);
                yield return new WaitForFixedUpdate();
            }
        }
        Beam.SetActive(false);
        Repeat.SetActive(false);
        End.SetActive(false);
        GamePad.SetVibration(PlayerIndex.One, 0, 0);
        if (isRight)
        {
            transform.position = new Vector3(9, 9, 0);
        }
        else
        {
            transform.position = new Vector3(-9, 9, 0);
        }
        // Cleared only after every phase has finished.
        Watson_core.isAttacking = false;

    }

    void FixedUpdate()
    {
        
    }
}
