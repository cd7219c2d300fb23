using System.Collections;
using UnityEngine;

/// <summary>
/// Watson controller: runs the attacks one after another for as long as the boss is there.
/// </summary>
public class Watson_core : MonoBehaviour {

	public MonoBehaviour[] attackList;
	public static bool isAttacking = false;

	/// <summary>
	/// Statics outlive the scene, so they are reset here on every load.
	/// </summary>
	public void Awake () {
		isAttacking = false;
	}

	void Start () {
		StartCoroutine (Fight ());
	}

	public int currentAction;

	/// <summary>
	/// Picks an attack at random, never the one just run when there are more, and waits for it to
	/// clear isAttacking before the next.
	/// </summary>
	public IEnumerator Fight () {
		int lastAttack = -1;

		while (true) {
			yield return new WaitForSeconds(0.5f);

			do {
				currentAction = UnityEngine.Random.Range(0, attackList.Length);
			} while (attackList.Length > 1 && currentAction == lastAttack);
			lastAttack = currentAction;

			isAttacking = true;
			attackList[currentAction].Invoke("Execute", 0);
			yield return new WaitUntil(() => isAttacking == false);
		}
	}

}
