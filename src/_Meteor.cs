/*
 * Moves a meteor to y = 7.5 over 3.2 s at constant speed, then spawns the explosion prefab 5 units
 * above its final position and removes itself. Meanwhile Anim cycles the "Fire" child's sprites
 * every 0.06 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class _Meteor : MonoBehaviour {

	public Sprite[] anim;
	public GameObject _MeteorExplosion;

	void Start() {
		transform.DOMoveY (7.5f, 3.2f, false).SetEase(Ease.Linear).OnComplete(delegate() {
			Instantiate(this._MeteorExplosion, new Vector2(transform.position.x, transform.position.y+5), Quaternion.identity);
			Destroy (gameObject);
		});
		StartCoroutine (Anim ());
	}
	
	IEnumerator Anim () {
		while (true) {
			for(int i = 0;i<anim.Length;i++) {
				transform.Find("Fire").GetComponent<SpriteRenderer> ().sprite = anim[i];
				yield return new WaitForSeconds (0.06f);
			}
		}
	}
	
}
