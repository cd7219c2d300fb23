/*
 * Runs the boss fight. Start either plays an intro or, when the static bossIntro is already set,
 * teleports straight into Fight. Fight picks a random component from attackList, calls its Execute
 * method by name, and waits until the shared static isAttacking flag is cleared elsewhere. Trigger
 * hits are queued in getAHit, then applied to the static bossHP in FixedUpdate, which also sizes
 * the health bar. Update tears the boss down once bossHP reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using XInputDotNetPure;

public class Cindzy_core : MonoBehaviour {

	private bool alive = true;
	public MonoBehaviour[] attackList;
	/// <summary>
	/// Static, so it keeps its value across scene reloads, and Awake does not reset it; once an
	/// intro has finished, a later Start skips Intro and goes straight to Fight.
	/// </summary>
	public static bool bossIntro = false;
	/// <summary>
	/// Shared with _DamageCaller, which subtracts from it too; 250 is also the full-width reference
	/// for the health bar in FixedUpdate.
	/// </summary>
	public static int bossHP = 250;
	/// <summary>
	/// Fight sets this true before each attack; its WaitUntil resumes only after other code sets it
	/// back to false.
	/// </summary>
	public static bool isAttacking = false;
	public static bool damageProtected = false;
	public SpriteRenderer cindzy_sr;
	public AudioSource dmg_audio;
	public AudioSource protect_audio;
	private int getAHit = 0;
	/// <summary>
	/// Turns off while an attack runs, so Update stops flipping the sprite to face the centre
	/// during attacks.
	/// </summary>
	public bool coreEnabled;
	public GameObject UIcontainer;
	public GameObject TeleportPrefab;

	public void Awake () {
		DOTween.Init ();
		dmg_audio = GetComponent<AudioSource>();
		isAttacking = false;
		bossHP = 250;
		damageProtected = false;
	}
	

	void Start () {
		if(bossIntro == false) {
			StartCoroutine (Intro ());
		} else {
			transform.position = new Vector3(9, 8, 0);
			StartCoroutine (Fight ());
		}
		
	}

	/// <summary>
	/// A hit is only queued in getAHit and subtracted in FixedUpdate; two hits in one physics step
	/// add up.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		// Shuriken projectiles are destroyed on hit but grenades are not; a protected hit destroys
		// nothing and only plays the protect flash.
		if(alive == true && other.gameObject.tag == "PacaneShuriken") {
			if(damageProtected == false) {
				getAHit += Config.Weapon_PacaneShuriken_Damage;
				Destroy(other.gameObject);
				StartCoroutine (DamageFlash ());
			} else {
				StartCoroutine (ProtectFlash ());
			}
		}
		if(alive == true && other.gameObject.tag == "BurgerNade") {
			if(damageProtected == false) {
				getAHit += Config.Weapon_BurgerGrenade_Damage;
				StartCoroutine (DamageFlash ());
			} else {
				StartCoroutine (ProtectFlash ());
			}
		}
	}

	public GameObject KilledBoss;


	void Update () {
		// Runs at most once, because the boss object is destroyed at the end of this block.
		if(bossHP <= 0) {
			alive = false;
			KilledBoss.SetActive(true);
			KilledBoss.GetComponent<_CindzyKilled>().transform.position = transform.position;
			Destroy(GameObject.Find("/QuickDash_line"));
			Destroy(GameObject.Find("/QuickDash_hitbox"));
			Destroy(GameObject.Find("/Flash"));
			GameObject.Find("/Saw/Blade").GetComponent<CircleCollider2D>().enabled = false;
			GameObject.Find("/Saw2/Blade").GetComponent<CircleCollider2D>().enabled = false;
			GameObject.Find("/Scenery/Saw3/Blade").GetComponent<CircleCollider2D>().enabled = false;
			GameObject.Find("/Scenery/Saw4/Blade").GetComponent<CircleCollider2D>().enabled = false;
			Instantiate(TeleportPrefab, new Vector2(transform.position.x, transform.position.y-0.5f), Quaternion.identity);
			Destroy(gameObject);
		}
		if(bossHP > 0 && isAttacking == false && coreEnabled == true) {
			// Faces left (flipX) whenever the boss is right of x = 0.
			GetComponent<SpriteRenderer>().flipX = (transform.position.x > 0) ? true : false;
		}
		// While the sprite is null, as Fight leaves it after teleporting away, both the body
		// collider and the child "Collider" are off, so the hidden boss cannot be hit.
		if(bossHP > 0 && isAttacking == false && bossIntro == true && cindzy_sr.sprite == null) {
			GetComponent<BoxCollider2D>().enabled = false;
			transform.Find("Collider").GetComponent<BoxCollider2D>().enabled = false;
		} else {
			GetComponent<BoxCollider2D>().enabled = true;
			transform.Find("Collider").GetComponent<BoxCollider2D>().enabled = true;
		}
	}

	void FixedUpdate () {
		// Queued damage is applied only while the player is alive; otherwise it keeps accumulating
		// until Config.Health is positive again.
		if(Config.Health > 0 && getAHit > 0) {
			bossHP -= getAHit;
			getAHit = 0;
		}
		if(bossHP > 0 && bossIntro == true) {
			UIcontainer.SetActive (true);
			// Width scales linearly with remaining HP; for example, bossHP 125 gives 200 * (125 /
			// 250f) = 100.
			UIcontainer.transform.Find ("Mask/Health").GetComponent<RectTransform>().sizeDelta = new Vector2(200f*(bossHP/250f), 7f);
		} else {
			UIcontainer.SetActive (false);
		}
	}
	
	IEnumerator DamageFlash () {
		dmg_audio.Play();
		// About five white/red cycles of two physics steps each, ending on white.
		for (float DamageTime = 0f; DamageTime < 0.5f; DamageTime += 0.1f) {
			cindzy_sr.color = new Color (1f, 1f, 1f, 1f);
			yield return new WaitForFixedUpdate ();
			cindzy_sr.color = new Color (1f, 0f, 0f, 1f);
			yield return new WaitForFixedUpdate ();
		}
		cindzy_sr.color = new Color (1f, 1f, 1f, 1f);
		yield return null;
	}

	IEnumerator ProtectFlash () {
		protect_audio.Play();
		for (float DamageTime = 0f; DamageTime < 0.5f; DamageTime += 0.1f) {
			cindzy_sr.color = new Color (1f, 1f, 1f, 1f);
			yield return new WaitForFixedUpdate ();
			cindzy_sr.color = new Color (1f, 0f, 0f, 1f);
			yield return new WaitForFixedUpdate ();
		}
		cindzy_sr.color = new Color (1f, 1f, 1f, 1f);
		yield return null;
	}
	
	IEnumerator Intro () {
		// Player input and pausing stay off for roughly 7.1 s of waits before Fight turns them
		// back on.
		Movement.haveControl = false;
		Config.canPause = false;
		yield return new WaitForSeconds (4f);
		cindzy_sr.flipX = true;
		yield return new WaitForSeconds (1.1f);
		CameraFollow.ShakeForce = 4;
		CameraFollow.ShakeCamera = true;
		yield return new WaitForSeconds (2f);
		bossIntro = true;
		StartCoroutine (Fight ());
		yield return null;
	}

	IEnumerator IntroDev () {
		Debug.Log("Development Intro");
		Movement.haveControl = false;
		Config.canPause = false;
		yield return new WaitForSeconds (0.6f);
		cindzy_sr.flipX = true;
		bossIntro = true;
		StartCoroutine (Fight ());
		yield return null;
	}

	public int currentAction;
	/// <summary>
	/// Attack indices already picked in the current round.
	/// </summary>
	private List<int> usedAttacks = new List<int>();

	public IEnumerator Fight () {
		yield return new WaitForSeconds (0.2f);
		// Spawns the teleport effect, then after 0.3 s hides the sprite and parks the boss at (9,
		// 8).
		Instantiate(TeleportPrefab, new Vector2(transform.position.x, transform.position.y-0.5f), Quaternion.identity);
		yield return new WaitForSeconds (0.3f);
		cindzy_sr.sprite = null;
		transform.position = new Vector3(9, 8, 0);

		Debug.Log("Fight started");

		Movement.haveControl = true;
		Config.canPause = true;

		Config.WeaponActivated = true;

		coreEnabled = true;
		// GameObject.Find returns null when nothing matches, so each tween is guarded.
		if(GameObject.Find("/balance_pole") != null) {
			GameObject.Find("/balance_pole").transform.DOMoveX (9.5f, 3f, false).SetEase (Ease.OutQuad);
		}
		if(GameObject.Find("/Saw") != null) {
			GameObject.Find("/Saw").transform.DOMoveX (9.5f, 3f, false).SetEase (Ease.OutQuad);
		}
		if(GameObject.Find("/balance_pole2") != null) {
			GameObject.Find("/balance_pole2").transform.DOMoveX (-9.5f, 3f, false).SetEase (Ease.OutQuad);
		}
		if(GameObject.Find("/Saw2") != null) {
			GameObject.Find("/Saw2").transform.DOMoveX (-9.5f, 3f, false).SetEase (Ease.OutQuad);
		}

		int lastAttack = -1;

		while (bossHP > 0) {
			yield return new WaitForSeconds(0.5f);

			// A round ends one short of the full list; with four attacks, the history is cleared
			// after three picks, and lastAttack still blocks an immediate repeat of the third.
			if (usedAttacks.Count >= attackList.Length - 1) {
				usedAttacks.Clear();
			}

			do {
				currentAction = UnityEngine.Random.Range(0, attackList.Length);
			} while (usedAttacks.Contains(currentAction) || currentAction == lastAttack);

			usedAttacks.Add(currentAction);
			lastAttack = currentAction;

			isAttacking = true;
			coreEnabled = false;
			// MonoBehaviour.Invoke calls the method named Execute on that component, so each
			// attack component needs a method with that name.
			attackList[currentAction].Invoke("Execute", 0);
			yield return new WaitUntil(() => isAttacking == false);
			coreEnabled = true;
			yield return new WaitForSeconds(0.5f);
		}
		yield return null;
	}

}
