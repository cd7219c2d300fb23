/*
 * Shows one pose, sets flipX by which side of x=0 the object is on, spawns DoubleZigZag at its own
 * position and clears Nanofive_core.isAttacking after 4.7s.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Nanofive_atk_DoubleZigZag : MonoBehaviour
{ 
	public Sprite[] anim;
	public GameObject DoubleZigZag;
	
	void Execute()
    {
		StartCoroutine(Run());
	}
	
	IEnumerator Run()
	{
		
		GetComponent<SpriteRenderer>().sprite = anim[0];

		// Both branches spawn the same prefab at the same spot; only flipX differs, unflipped when
		// left of center.
		if(this.transform.position.x < 0)
        {
			GetComponent<SpriteRenderer>().flipX = false;
			Object.Instantiate(DoubleZigZag, new Vector2(this.transform.position.x, this.transform.position.y), Quaternion.identity);
		}
		else
        {
			GetComponent<SpriteRenderer>().flipX = true;
			Object.Instantiate(DoubleZigZag, new Vector2(this.transform.position.x, this.transform.position.y), Quaternion.identity);
		}

		yield return new WaitForSeconds(4.7f);

		Nanofive_core.isAttacking = false;

		yield return null;
	}
	
	void FixedUpdate()
    {

	}
}
