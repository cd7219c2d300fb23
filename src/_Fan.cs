/*
 * Spawns a fan hazard that grows in, faces away from the object at /Boss3 and enables one of two
 * AreaEffector2D pushers. It ramps the pusher's force while playing the start-up frames, then sets
 * a fixed force of ±600. It loops a two-frame animation for 5.4 s, then shrinks and destroys
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class _Fan : MonoBehaviour {

	public Sprite[] anim;
	public Sprite[] animLoop;
	public GameObject PushTopRight;
	public GameObject PushTopLeft;
	
	void Start () {
		StartCoroutine (Run ());
	}

	IEnumerator Run () {
		transform.DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetEase(Ease.InOutBack);
		yield return new WaitForSeconds(0.3f);
		GameObject CurrentPusher;
		if(GameObject.Find("/Boss3").transform.position.x > 0) {
			GetComponent<SpriteRenderer>().flipX = true;
			PushTopLeft.SetActive(true);
			CurrentPusher = PushTopLeft;
		} else {
			GetComponent<SpriteRenderer>().flipX = false;
			PushTopRight.SetActive(true);
			CurrentPusher = PushTopRight;
		}
		// The ramp starts from zero; after frame i the force changes by 9*i, so four frames give
		// 0+9+18+27 = 54 before it jumps to the fixed ±600.
		CurrentPusher.GetComponent<AreaEffector2D>().forceMagnitude = 0f;
		for(int i = 0;i<anim.Length;i++) {
			GetComponent<SpriteRenderer> ().sprite = anim[i];
			yield return new WaitForSeconds (0.035f);
			if(GameObject.Find("/Boss3").transform.position.x > 0) {
				// When Boss3 is right of x = 0, the force is negative and pushes leftward.
				CurrentPusher.GetComponent<AreaEffector2D>().forceMagnitude -= 9*i;
			} else {
				CurrentPusher.GetComponent<AreaEffector2D>().forceMagnitude += 9*i;
			}
		}
		if(GameObject.Find("/Boss3").transform.position.x > 0) {
			CurrentPusher.GetComponent<AreaEffector2D>().forceMagnitude = -600f;
		} else {
			CurrentPusher.GetComponent<AreaEffector2D>().forceMagnitude = 600f;
		}
		StartCoroutine (Loop ());
		yield return new WaitForSeconds(5.4f);
		transform.DOScale(new Vector3(0f, 0f, 1f), 0.4f).SetEase(Ease.InOutBack);
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}

	/// <summary>
	/// Loops forever; it stops only when the object is destroyed at the end of Run.
	/// </summary>
	IEnumerator Loop () {
		while(true) {
			GetComponent<SpriteRenderer>().sprite = animLoop[0];
			yield return new WaitForFixedUpdate ();
			GetComponent<SpriteRenderer>().sprite = animLoop[1];
			yield return new WaitForFixedUpdate ();
		}
	}
	
}
