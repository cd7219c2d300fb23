using System.Collections;
using UnityEngine;

/// <summary>
/// Nanofive controller: runs the attacks one after another, takes weapon hits and, at 0 HP, hands
/// over to the defeat sequence in KilledBoss.
/// </summary>
public class Nanofive_core : MonoBehaviour {

	public MonoBehaviour[] attackList;
	public static int bossHP = 250;
	public static bool isAttacking = false;

	/// <summary>
	/// Statics outlive the scene, so they are reset here on every load.
	/// </summary>
	public void Awake () {
		isAttacking = false;
		bossHP = 250;
	}

	void Start () {
		StartCoroutine (Fight ());
	}

	private bool alive = true;
	private int getAHit = 0;
	public GameObject KilledBoss;

	/// <summary>
	/// A hit is only queued in getAHit and subtracted in FixedUpdate, as Cindzy_core does.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		if(alive == true && other.gameObject.tag == "PacaneShuriken") {
			getAHit += Config.Weapon_PacaneShuriken_Damage;
			Destroy(other.gameObject);
			StartCoroutine (DamageFlash ());
		}
		if(alive == true && other.gameObject.tag == "BurgerNade") {
			getAHit += Config.Weapon_BurgerGrenade_Damage;
			StartCoroutine (DamageFlash ());
		}
	}

	void Update () {
		// Runs once: the boss goes at the end of this frame and the defeat sequence takes over.
		if(alive == true && bossHP <= 0) {
			alive = false;
			KilledBoss.SetActive(true);
			KilledBoss.transform.position = transform.position;
			Destroy(gameObject);
		}
	}

	void FixedUpdate () {
		// A hit waits in getAHit until the player's Health is above 0 again.
		if(Config.Health > 0 && getAHit > 0) {
			bossHP -= getAHit;
			getAHit = 0;
		}
	}

	IEnumerator DamageFlash () {
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		for (float DamageTime = 0f; DamageTime < 0.5f; DamageTime += 0.1f) {
			sr.color = new Color (1f, 1f, 1f, 1f);
			yield return new WaitForFixedUpdate ();
			sr.color = new Color (1f, 0f, 0f, 1f);
			yield return new WaitForFixedUpdate ();
		}
		sr.color = new Color (1f, 1f, 1f, 1f);
		yield return null;
	}

	public int currentAction;

	/// <summary>
	/// Picks an attack at random, never the one just run when there are more, and waits for it to
	/// clear isAttacking before the next.
	/// </summary>
	public IEnumerator Fight () {
		int lastAttack = -1;

		while (bossHP > 0) {
			yield return new WaitForSeconds(0.5f);

			do {
				currentAction = UnityEngine.Random.Range(0, attackList.Length);
			} while (attackList.Length > 1 && currentAction == lastAttack);
			lastAttack = currentAction;

			isAttacking = true;
			attackList[currentAction].Invoke("Execute", 0);
			yield return new WaitUntil(() => isAttacking == false);
		}
		yield return null;
	}

}
