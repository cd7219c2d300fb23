/*
 * Performs a dash-slash: it swings out the child "Sword", winds up, then dashes in 0.1s to the
 * opposite edge (x=9 or -9) with a hitbox, stretching line, flash and pad vibration. The two
 * branches mirror each other. The DOMoveX callback ends the hitbox and vibration, and afterward
 * the sword shrinks, flipX is set from the new side and the flag clears.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using XInputDotNetPure;

public class Nanofive_atk_Run : MonoBehaviour
{
	public Sprite[] anim;

	public GameObject line;
	
	public GameObject hitbox;
	
	public GameObject flash;

	public AudioSource slash;
	
	void Execute()
    {
		StartCoroutine(Run());
	}

	IEnumerator Run()
	{
		
		GetComponent<SpriteRenderer>().sprite = anim[0];

		// On the right the sword gets negative local x and negative x scale, so it is mirrored
		// toward the leftward dash.
		if (this.transform.position.x > 0)
		{
			transform.Find("Sword").gameObject.transform.localPosition = new Vector3(-0.312f, -0.656f, 0);
			transform.Find("Sword").gameObject.transform.DOScale(new Vector3(-0.75f, 0.75f, 1), 0.4f).SetEase(Ease.InOutBack);

			// The wind-up is shorter (0.6s instead of 0.7s) once bossHP is 100 or less.
			if (Nanofive_core.bossHP > 100)
			{
				yield return new WaitForSeconds(0.7f);
			}
			else
			{
				yield return new WaitForSeconds(0.6f);
			}

			GamePad.SetVibration(PlayerIndex.One, 0.2f, 0.2f);
			
			GetComponent<SpriteRenderer>().sprite = anim[1];
			
			slash.Play();
			
			line.transform.position = new Vector3(9, 7.54f, 0);
			line.transform.localScale = new Vector3(0, 0.4f, 0);
			
			line.SetActive(true);
			
			// Negative x scale makes the line, placed at x=9, stretch leftward along the path
			// while its height thins from 0.4 to 0.
			line.transform.DOScaleX(-144, 0.1f).SetEase(Ease.Linear);
			line.transform.DOScaleY(0, 0.4f).SetEase(Ease.Linear);
			
			flash.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
			flash.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);

			hitbox.SetActive(true);

			this.transform.DOMoveX(-9, 0.1f).SetEase(Ease.Linear).OnComplete(() => {
			
				hitbox.SetActive(false);
				// Snapping to exactly (-9, 8) fixes the final position; vibration stops here, at
				// the dash's end.
				this.transform.position = new Vector3(-9, 8, 0);
				GamePad.SetVibration(PlayerIndex.One, 0, 0);

			});
			
		}
		else
		{
			transform.Find("Sword").gameObject.transform.localPosition = new Vector3(0.312f, -0.656f, 0);
			transform.Find("Sword").gameObject.transform.DOScale(new Vector3(0.75f, 0.75f, 1), 0.4f).SetEase(Ease.InOutBack);
			
			if (Nanofive_core.bossHP > 100)
			{
				yield return new WaitForSeconds(0.7f);
			}
			else
			{
				yield return new WaitForSeconds(0.6f);
			}

			GamePad.SetVibration(PlayerIndex.One, 0.2f, 0.2f);

			GetComponent<SpriteRenderer>().sprite = anim[1];

			slash.Play();

			line.transform.position = new Vector3(-9, 7.54f, 0);
			line.transform.localScale = new Vector3(0, 0.4f, 0);

			line.SetActive(true);

			line.transform.DOScaleX(144, 0.1f).SetEase(Ease.Linear);
			line.transform.DOScaleY(0, 0.4f).SetEase(Ease.Linear);

			flash.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
			flash.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);

			hitbox.SetActive(true);

			this.transform.DOMoveX(9, 0.1f).SetEase(Ease.Linear).OnComplete(() => {
			
				hitbox.SetActive(false);
				this.transform.position = new Vector3(9, 8, 0);
				GamePad.SetVibration(PlayerIndex.One, 0, 0);

			});
		}
		
		// 0.6s is longer than the 0.1s dash, so the callback has already run before the sword
		// shrinks and the side is read below.
		yield return new WaitForSeconds(0.6f);
		
		transform.Find("Sword").gameObject.transform.DOScale(new Vector3(0, 0, 1), 0.4f).SetEase(Ease.InOutBack);
		
		yield return new WaitForSeconds(0.4f);
		
		if(this.transform.position.x > 0)
        {
			GetComponent<SpriteRenderer>().flipX = false;
		}
		else
        {
			GetComponent<SpriteRenderer>().flipX = true;
		}

		Nanofive_core.isAttacking = false;

		yield return null;
	}
	
	void FixedUpdate()
    {

	}
}
