/*
 * Scales the object in with a bouncing ease over 0.3 s and cycles its sprites every 0.037 s for as
 * long as it exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class _Saiyen : MonoBehaviour {

	public Sprite[] anim;

	void Start ()
	{
		transform.DOScale (new Vector3 (1f, 1f, 1f), 0.3f).SetEase (Ease.InOutBounce);
		StartCoroutine (Anim ());
	}

	IEnumerator Anim () {
		while (true) {
			for (int i = 0; i < anim.Length; i++) {
				GetComponent<SpriteRenderer> ().sprite = anim [i];
				yield return new WaitForSeconds (0.037f);
			}
		}
	}
}
