/*
 * Adds a second hit zone for the boss. Weapon trigger hits are queued and subtracted from
 * Cindzy_core.bossHP in FixedUpdate, with their own sound and red flash. Unlike Cindzy_core, it
 * ignores damageProtected and the player's health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _DamageCaller : MonoBehaviour {

	public AudioSource dmg_audio;
	private int getAHit = 0;

	// Use this for initialization
	void Start ()
	{
		
	}

	void OnTriggerEnter2D(Collider2D other) {
		// Checks the shared bossHP rather than a local flag, so hits stop counting as soon as the
		// boss reaches zero.
		if(Cindzy_core.bossHP > 0 && other.gameObject.tag == "PacaneShuriken") {
			getAHit += Config.Weapon_PacaneShuriken_Damage;
			Destroy(other.gameObject);
			StartCoroutine (DamageFlash ());
		}
		if(Cindzy_core.bossHP > 0 && other.gameObject.tag == "BurgerNade") {
			getAHit += Config.Weapon_BurgerGrenade_Damage;
			StartCoroutine (DamageFlash ());
		}
	}
	
	void FixedUpdate () {
		if(getAHit > 0) {
			Cindzy_core.bossHP -= getAHit;
			getAHit = 0;
		}
	}
	
	IEnumerator DamageFlash () {
		dmg_audio.Play();
		for (float DamageTime = 0f; DamageTime < 0.5f; DamageTime += 0.1f) {
			GetComponent<SpriteRenderer>().color = new Color (1f, 1f, 1f, 1f);
			yield return new WaitForFixedUpdate ();
			GetComponent<SpriteRenderer>().color = new Color (1f, 0f, 0f, 1f);
			yield return new WaitForFixedUpdate ();
		}
		GetComponent<SpriteRenderer>().color = new Color (1f, 1f, 1f, 1f);
		yield return null;
	}
}
