/*
 * Plays a meteor impact with sound, camera shake, a white flash fading over 1 s and full
 * controller rumble. It then steps through explosionAnim at two physics steps per frame, lowering
 * rumble at frames 10, 15 and 20. Frame 0 is shown before the loop, which is why the loop starts
 * at index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class _MeteorExplosion : MonoBehaviour {

	public GameObject Cast;
	public GameObject Explosion;
	public AudioSource Explosion_sfx;
	public Sprite[] lightAnim;
	public Sprite[] explosionAnim;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (BadabimBadaboom ());
	}
	
	IEnumerator BadabimBadaboom () {
		Explosion_sfx.Play();
		CameraFollow.ShakeForce = 2;
		CameraFollow.ShakeCamera = true;
		Explosion.GetComponent<SpriteRenderer> ().sprite = explosionAnim [0];
		Explosion.SetActive (true);
		GameObject.Find("/Flash").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.55f);
		GameObject.Find("/Flash").GetComponent<SpriteRenderer>().DOFade(0f, 1f).SetEase(Ease.Linear);
		GamePad.SetVibration(PlayerIndex.One, 1f, 1f);		
		for(int i = 1;i<explosionAnim.Length;i++) {
			if(i == 10) {
				GamePad.SetVibration(PlayerIndex.One, 0.50f, 0.50f);	
			} else if(i == 15) {
				GamePad.SetVibration(PlayerIndex.One, 0.25f, 0.25f);	
			} else if(i == 20) {
				GamePad.SetVibration(PlayerIndex.One, 0.10f, 0.10f);	
			}

			yield return new WaitForFixedUpdate(); 
			yield return new WaitForFixedUpdate(); 

			Explosion.GetComponent<SpriteRenderer> ().sprite = explosionAnim [i];
			// The explosion's hitbox is turned off once the frame index passes 10, so only the
			// early frames can collide.
			if(i > 10) {
				Explosion.GetComponent<BoxCollider2D>().enabled = false;
			}
		}
		GamePad.SetVibration(PlayerIndex.One, 0f, 0f);	
		// Rumble is cleared, then the object lingers 3.4 s before destroying itself.
		yield return new WaitForSeconds (3.4f);
		Destroy(gameObject);
	}
}
