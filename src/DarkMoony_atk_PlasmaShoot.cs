using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/*
    * Description: This script controls the attack of the DarkMoony enemy.
*/
public class DarkMoony_atk_PlasmaShoot : MonoBehaviour
{
    public Sprite[] anim;               // Animation frames for the enemy
    public GameObject PlasmaBall;       // Prefab for the plasma ball

    void Execute()
    {
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        //! Step: 1 | Play the charging animation and Spawn plasma ball 
        this.GetComponent<SpriteRenderer>().sprite = anim[0];   //┌-- Change Sprite
        // Each volley spawns at the boss's current x at height 8.
        Instantiate(PlasmaBall, new Vector2(this.transform.position.x, 8), Quaternion.identity);
        yield return new WaitForSeconds(1.8f);                    //└-- Wait before finishing execution

        // The thresholds add up: at 275 HP or below there are two volleys, and at 200 or below
        // there are three, since both blocks run.
        if (DarkMoony_core.bossHP <= 275) {
            Instantiate(PlasmaBall, new Vector2(this.transform.position.x, 8), Quaternion.identity);
            yield return new WaitForSeconds(1.8f); 
        }

        if (DarkMoony_core.bossHP <= 200) {
            Instantiate(PlasmaBall, new Vector2(this.transform.position.x, 8), Quaternion.identity);
            yield return new WaitForSeconds(1.8f);
        }

        this.GetComponent<SpriteRenderer>().sprite = anim[1];   //-- Revert to idle Sprite
        // The total time grows with the number of volleys: 2.9 s, 4.7 s or 6.5 s.
        yield return new WaitForSeconds(1.1f);                    //└-- Wait before finishing execution
        DarkMoony_core.isAttacking = false;
        yield return null;
    }

    void FixedUpdate()
    {


    }
}
