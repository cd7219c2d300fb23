using System.Collections;
using UnityEngine;

/// <summary>
/// Boss5 controller: runs the attacks one after another while the boss has HP. Hits reach
/// bossHP through the _SubCore weak points.
/// </summary>
public class DarkMoony_core : MonoBehaviour {

	public MonoBehaviour[] attackList;
	public static int bossHP = 350;
	public static bool isAttacking = false;

	/// <summary>
	/// Statics outlive the scene, so they are reset here on every load.
	/// </summary>
	public void Awake () {
		isAttacking = false;
		bossHP = 350;
		// The _SubCore weak points take hits only while Cindzy_core.bossHP is above 0 and lower it
		// along with this one, so it starts level with it.
		Cindzy_core.bossHP = bossHP;
	}

	void Start () {
		StartCoroutine (Fight ());
	}

	private bool alive = true;
	public GameObject KilledBoss;

	void Update () {
		// Runs once: the boss goes at the end of this frame and KilledBoss, which holds the
		// stage's end, takes its place.
		if(alive == true && bossHP <= 0) {
			alive = false;
			KilledBoss.SetActive(true);
			KilledBoss.transform.position = transform.position;
			Destroy(gameObject);
		}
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
