/*
 * Runs a jump-and-burst attack: Run swaps sprites, rises to (0,14), spawns one of two prefabs
 * there, drops to y=8, walks to x=9 or -9, then clears the shared Nanofive_core.isAttacking flag.
 * Walk animates alongside that last walk.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Nanofive_atk_BigBang : MonoBehaviour
{
	public Sprite[] anim;
	
	public Sprite[] WalkAnim;

	public GameObject BigBang;

	public GameObject DoubleBang;

	public AudioSource jump_sfx;
	
	void Execute() {
		StartCoroutine(Run());
	}

	IEnumerator Run() 
	{
		GetComponent<SpriteRenderer>().sprite = anim[0];

		yield return new WaitForSeconds(0.2f);

		jump_sfx.Play();

		GetComponent<SpriteRenderer>().sprite = anim[1];

		this.transform.DOMove(new Vector3(0, 14, 0), 0.3f).SetEase(Ease.OutExpo);

		yield return new WaitForSeconds(0.27f);

		GetComponent<SpriteRenderer>().sprite = anim[2];

		// Integer Random.Range excludes the upper bound, so this gives 1 or 2, an even choice
		// between BigBang and DoubleBang.
		if (Random.Range(1, 3) == 1)
        {
            Object.Instantiate(BigBang, new Vector3(0, 14, 0), Quaternion.identity);
        }
        else
        {
            Object.Instantiate(DoubleBang, new Vector3(0, 14, 0), Quaternion.identity);
        }
		

		yield return new WaitForSeconds(1.9f);

		this.transform.DOMove(new Vector3(0, 8, 0), 0.4f).SetEase(Ease.InQuad);
		GetComponent<SpriteRenderer>().sprite = anim[1];

		yield return new WaitForSeconds(0.5f);

		// Walk is started by name and never stopped here; it ends by itself once isAttacking turns
		// false.
		StartCoroutine("Walk");

		float Destiny;
        if (Random.Range(0, 2) == 0)
        {
			Destiny = 9;
		}
        else
        {
			Destiny = -9;
        }

        if (Destiny > 0)
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }
        
		this.transform.DOMove(new Vector3(Destiny, 8, 0), 0.7f).SetEase(Ease.Linear);

		yield return new WaitForSeconds(1.0f);

		// The flag clears 1.0s after the 0.7s walk tween starts, so the whole sequence takes about
		// 3.87s (0.2+0.27+1.9+0.5+1.0).
		Nanofive_core.isAttacking = false;
     
		yield return null;
	}

    IEnumerator Walk() {
		
		// The flag is checked only before each cycle, so the current six-frame loop (0.6s) still
		// finishes after it clears.
		while(Nanofive_core.isAttacking) {
			
			GetComponent<SpriteRenderer>().sprite = WalkAnim[0];
			yield return new WaitForSeconds(0.1f);

			GetComponent<SpriteRenderer>().sprite = WalkAnim[1];
			yield return new WaitForSeconds(0.1f);

			GetComponent<SpriteRenderer>().sprite = WalkAnim[2];
			yield return new WaitForSeconds(0.1f);

			GetComponent<SpriteRenderer>().sprite = WalkAnim[3];
			yield return new WaitForSeconds(0.1f);

			GetComponent<SpriteRenderer>().sprite = WalkAnim[4];
			yield return new WaitForSeconds(0.1f);

			GetComponent<SpriteRenderer>().sprite = WalkAnim[5];
			yield return new WaitForSeconds(0.1f);

		}
    }

	void FixedUpdate()
    {

    }
}
