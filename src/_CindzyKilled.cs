/*
 * Runs the victory sequence once the boss dies. Cindzy_core activates this object, and Start
 * launches KilledAnimation. The coroutine freezes the player through the Movement and Config
 * statics and detaches the camera. It then walks the scene's root objects one physics step at a
 * time, removing hazards by name prefix. Finally it stops rumble and music, plays a pose with two
 * sounds, fades a sprite to black and loads the world map scene.
 */
using System;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;

public class _CindzyKilled : MonoBehaviour {
	
	void Start () {
		StartCoroutine (KilledAnimation ());
	}

	/// <summary>
	/// Despite the name, the wait is 0.3 s before the object is destroyed.
	/// </summary>
	IEnumerator DestroyThisInHalfSecond (GameObject go) {
		yield return new WaitForSeconds (0.3f);
		Destroy (go);
	}
	
	public AudioSource chialage;
	public AudioSource kirbymusic;
	public AudioSource herewego;
	public GameObject TeleportPrefab;

	IEnumerator KilledAnimation () {
		// Character
		Config.Character.transform.Find("EfouerringCheck").gameObject.SetActive(false);
		Config.Health = 3;
		// The level counts as completed at the start of the sequence, before any animation.
		Config.levelCompleted = true;
		Destroy (GameObject.Find ("/DeathPit"));
		Destroy (GameObject.Find ("/DeathPit2"));
		// Removing the follow script and unparenting the camera leaves it fixed in place while the
		// character poses.
		Destroy (GameObject.Find ("/Character/Main Camera").GetComponent<CameraFollow> ());
		GameObject.Find("/Character/Main Camera").transform.parent = null;

		GamePad.SetVibration(PlayerIndex.One, 0f, 0f);

		Movement.haveControl = false;
		Movement.canMove = false;
		Movement.canJump = false;
		Movement.canRoll = false;
		Movement.isRolling = false;
		Movement.isJumping = false;
		Config.canPause = false;

		Config.Character.GetComponent<Animator> ().SetBool ("isJumping", false);
		Config.Character.GetComponent<Animator> ().SetBool ("isRolling", false);
		Config.Character.GetComponent<Animator> ().SetBool ("isRunning", false);
		Config.Character.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0f, 0f);
		
		// Only root objects are checked; a child whose name matches is removed only when its root
		// also matches.
		GameObject[] rootObjects = SceneManager.GetActiveScene().GetRootGameObjects();
		foreach (GameObject go in rootObjects)
		{
			if(go != null) {
				// Prefix matching also catches clones such as "Meteor(Clone)"; "Torch" already
				// covers "Torches", and "Meteor" covers "MeteorExplosion".
				if(go.name.StartsWith("Boss3") || go.name.StartsWith("Fan") || go.name.StartsWith("Icicle") || go.name.StartsWith("Meteor") || go.name.StartsWith("MeteorExplosion") || go.name.StartsWith("Saiyen") || go.name.StartsWith("SubCore") || go.name.StartsWith("Torches") || go.name.StartsWith("Wall") || go.name.StartsWith("WatsonCindzy") || go.name.StartsWith("Explosion") || go.name.StartsWith("Fire") || go.name.StartsWith("PushToRight") || go.name.StartsWith("PushToLeft") || go.name.StartsWith("Torch") || go.name.StartsWith("t1") || go.name.StartsWith("t2") || go.name.StartsWith("ToTheLeft") || go.name.StartsWith("ToTheRight")) {
					// Kills tweens on the transform so it stays still during the 0.3 s before
					// destruction.
					go.transform.DOKill();
					Instantiate(TeleportPrefab, new Vector2(go.transform.position.x, go.transform.position.y-0.5f), Quaternion.identity);
					StartCoroutine (DestroyThisInHalfSecond (go));
				}
			}
			// Each root object costs one physics step, matching or not, so this loop gets longer
			// as the scene has more roots.
			yield return new WaitForFixedUpdate();
		}

		Destroy (GameObject.Find("/MeteorExplosion(Clone)"));

		// Rumble is zeroed again across the waits, since _MeteorExplosion sets vibration on its
		// own schedule.
		GamePad.SetVibration(PlayerIndex.One, 0f, 0f);

		yield return new WaitForSeconds (0.5f);

		Destroy (GameObject.Find("/MeteorExplosion(Clone)"));

		GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
		
		Destroy(GameObject.Find("/GameMusic"));
		
		yield return new WaitForSeconds (1.2f);
		GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
		Config.Character.GetComponent<SpriteRenderer>().sortingOrder = 99;
		Config.Character.GetComponent<Animator> ().SetBool ("isRunning", false);
		Config.Character.GetComponent<Animator> ().SetBool ("isLevelCompleted", true);
		// Kinematic, zero velocity and no collider, so gravity and hazards no longer move the
		// posed character.
		Config.Character.GetComponent<Rigidbody2D> ().isKinematic = true;
		Config.Character.GetComponent<Rigidbody2D> ().velocity = Vector3.zero;
		Config.Character.GetComponent<BoxCollider2D> ().enabled = false;
		kirbymusic.Play();
		yield return new WaitForSeconds(2.8f);
		herewego.Play();
		yield return new WaitForSeconds(0.6f);
		float alpha = 0f;
		// Alpha rises 0.01 per physics step, so the fade takes about 100 steps.
		while (alpha < 1f) {
			GameObject.Find("/Globals/TransitionTo").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, alpha);
			alpha += 0.01f;
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene ("Scenes/Adventure/World Map");
	}
	
}
