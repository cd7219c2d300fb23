/*
 * Handles what the explosion's trigger touches: it sets Config.GetDamaged for the player unless
 * Config.fnc_GetDamaged is set, and breaks the special level lock by showing its Break child and
 * hiding the lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BurgerExplosion : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(!Config.fnc_GetDamaged && other.gameObject.tag == "Player")
        {
            Config.GetDamaged = true;
        }
        if(other.gameObject.name == "SpecialLevelLock")
        {
            GameObject.Find("/Scenery/SpecialLevelLock/Break").SetActive(true);
            GameObject.Find("/Scenery/SpecialLevelLock").GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("/Scenery/SpecialLevelLock").GetComponent<BoxCollider2D>().enabled = false;
            StartCoroutine(RemoveSplasher());
        }
    }
    /// <summary>
    /// The Break collider stays enabled for 0.1 s before it is turned off.
    /// </summary>
    IEnumerator RemoveSplasher()
    {
        yield return new WaitForSeconds(0.1f);
        GameObject.Find("/Scenery/SpecialLevelLock/Break").GetComponent<PolygonCollider2D>().enabled = false;
    }
}
