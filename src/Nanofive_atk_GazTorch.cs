/*
 * Shows anim[0], spawns GazTorch at the object's x and a fixed height of 8, then waits 2.0s before
 * the coroutine ends.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Nanofive_atk_GazTorch : MonoBehaviour
{
	public Sprite[] anim;

    public GameObject GazTorch;
	
	void Execute()
    {
		StartCoroutine(Run());
	}
	
	IEnumerator Run()
	{
		GetComponent<SpriteRenderer>().sprite = anim[0];

		Object.Instantiate(GazTorch, new Vector2(this.transform.position.x, 8), Quaternion.identity);

		yield return new WaitForSeconds(2.0f);

		yield return null;
	}
	
	void FixedUpdate()
    {

	}
}
