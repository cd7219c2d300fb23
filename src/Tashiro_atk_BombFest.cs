/*
 * Drops Bomb prefabs at height 23 in two phases once Execute starts the Run coroutine. First,
 * twelve bombs fall one every 0.56 s, each at a random x within 5 units of Config.Character's x
 * and clamped to [-7.5, 7.5]. Then a fast sweep of ten bombs crosses the screen, starting from the
 * side this object stands on. After a final wait, the coroutine clears Tashiro_core.isAttacking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tashiro_atk_BombFest : MonoBehaviour {

    public GameObject Bomb;
    /// <summary>
    /// Holds only the x of the bomb being spawned and is overwritten on every loop pass.
    /// </summary>
    private float destinationX;

    void Execute () {
        StartCoroutine(Run());
    }

    IEnumerator Run() {

        for (int i=0; i<12; i++) {
            // This is a float range with both ends inclusive. For a character at x=6 it gives [1,
            // 11], and the clamp below turns any value above 7.5 into 7.5, so bombs near a wall
            // land on the wall position more often.
            var rNum = Random.Range(Config.Character.transform.position.x-5, Config.Character.transform.position.x+5);
            destinationX = Mathf.Clamp(rNum, -7.5f, +7.5f);
            // Rounds to two decimals, e.g. 3.14159 → 314.159 → 314 → 3.14.
            destinationX = Mathf.Round(destinationX * 100.0f) / 100.0f;
            Instantiate(Bomb,new Vector2(destinationX,23),Quaternion.identity);
            yield return new WaitForSeconds(0.56f);
        }

        yield return new WaitForSeconds(0.5f);

        // At positive x the sweep runs from 8 down to -5.5 in steps of 1.5; otherwise it mirrors
        // from -8 up to 5.5. Nine gaps of 0.08 s put all ten bombs out in about 0.72 s.
        if (transform.position.x > 0) {
            Instantiate(Bomb,new Vector2(8,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(6.5f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(5f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(3.5f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(2f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(0.5f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(-1f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(-2.5f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(-4f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(-5.5f,23),Quaternion.identity);
        } else {
            Instantiate(Bomb,new Vector2(-8,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(-6.5f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(-5f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(-3.5f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(-2f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(-0.5f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(1f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(2.5f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(4f,23),Quaternion.identity);
            yield return new WaitForSeconds(0.08f);
            Instantiate(Bomb,new Vector2(5.5f,23),Quaternion.identity);
        }
        // The whole attack lasts about 12×0.56 + 0.5 + 0.72 + 2.55 ≈ 10.5 s before the flag is
        // cleared.
        yield return new WaitForSeconds(2.55f);
        Tashiro_core.isAttacking = false;
        yield return null;
    }

}
