using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering;

/*
    * Description: This script controls the attack pattern of the DarkMoony enemy. 
    *              The enemy will shoot fans and projectiles depending on the HP.
*/
public class DarkMoony_atk_PlasmaFan : MonoBehaviour
{
    public Sprite[] anim;
    public GameObject _Fan;
    public GameObject _Projectile;
    private float speed;
    void Execute()
    {
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        //! Step: 1 | Charge up plasma fan
        this.GetComponent<SpriteRenderer>().sprite = anim[0];   //┌-- Boss charging
        yield return new WaitForSeconds(0.5f);                  //└-- Wait

        //! Step: 2 | Spawn the fan
        Instantiate(_Fan, new Vector2(this.transform.position.x, 7.75f), Quaternion.identity);

        //! Step: 3 | Shoot Projectiles based on HP
        if (DarkMoony_core.bossHP > 150)
        {

            yield return new WaitForSeconds(2.75f);
            // Projectiles spawn at the boss's current x at a fixed height of 7.75, so they follow
            // the boss if it has moved.
            Instantiate(_Projectile, new Vector2(this.transform.position.x, 7.75f), Quaternion.identity);
            yield return new WaitForSeconds(1.65f);
            Instantiate(_Projectile, new Vector2(this.transform.position.x, 7.75f), Quaternion.identity);
            // Total time above 150 HP is 0.5 + 2.75 + 1.65 + 3.2 = 8.1 s; below it is 0.5 + 2.6 +
            // 1.5 + 1.5 + 2 = 8.1 s, so both branches last as long.
            yield return new WaitForSeconds(1.6f + 1.6f);
        }
        else // More Projectiles faster 
        {

            yield return new WaitForSeconds(2.6f);
            Instantiate(_Projectile, new Vector2(this.transform.position.x, 7.75f), Quaternion.identity);
            yield return new WaitForSeconds(1.5f);
            Instantiate(_Projectile, new Vector2(this.transform.position.x, 7.75f), Quaternion.identity);
            yield return new WaitForSeconds(1.5f);
            Instantiate(_Projectile, new Vector2(this.transform.position.x, 7.75f), Quaternion.identity);
            yield return new WaitForSeconds(2f);

        }


        DarkMoony_core.isAttacking = false;
        yield return null;
    }
}
