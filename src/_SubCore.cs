/*
 * Takes weapon hits on a boss part: trigger contacts add damage to a pending total or, while the
 * boss is protected, play a shield flash, and FixedUpdate applies that total to both
 * Cindzy_core.bossHP and DarkMoony_core.bossHP before clearing it. Both weapon checks depend on
 * Cindzy_core.bossHP being above zero.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class _SubCore : MonoBehaviour
{
    public bool damageable = true;

    void OnTriggerEnter2D(Collider2D other){
        // With damageable off, hits pass through with no damage and no flash.
        if (!damageable) return;
        if(Cindzy_core.bossHP > 0)
        if(other.gameObject.tag == "PacaneShuriken"){
            if(!Cindzy_core.damageProtected){
                getAHit += Config.Weapon_PacaneShuriken_Damage;
                    // Only the shuriken is destroyed on a damaging hit; a grenade stays, and so
                    // does a blocked shuriken.
                    Destroy(other.gameObject);
                    StartCoroutine(DamageFlash());
                
            }
            else{
                StartCoroutine(ProtectFlash());
            }
        }
        if(Cindzy_core.bossHP > 0)
        if(other.gameObject.tag == "BurgerNade"){
            if(!Cindzy_core.damageProtected){
                // Two hits in the same physics step add up.
                getAHit += Config.Weapon_BurgerGrenade_Damage;
                    StartCoroutine(DamageFlash());
                
            }
            else{
                StartCoroutine(ProtectFlash());
            }
        }
    }
    IEnumerator ProtectFlash(){
        protect_audio.Play();
        // The counter advances once per pass rather than with time, giving five passes of two
        // fixed steps each, about ten physics steps.
        for(float DamageTime = 0; DamageTime < 0.5f; DamageTime += 0.1f){
            GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
            yield return new WaitForFixedUpdate();
            GetComponent<SpriteRenderer>().color = new Color(1,0,0,1);
            yield return new WaitForFixedUpdate();
        }
        GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
        yield return null;
    }
    int getAHit;

    /// <summary>
    /// Applying the total once per physics step turns several hits in one step into a single HP
    /// update per boss.
    /// </summary>
    void FixedUpdate() {
        if(getAHit>0){
            Cindzy_core.bossHP -= getAHit;
            DarkMoony_core.bossHP -= getAHit;
            getAHit = 0;
        }
    }

    IEnumerator DamageFlash(){
        dmg_audio.Play();
        
        for(float DamageTime = 0; DamageTime < 0.5f; DamageTime += 0.1f){
            GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
            yield return new WaitForFixedUpdate();
            GetComponent<SpriteRenderer>().color = new Color(1,0,0,1);
            yield return new WaitForFixedUpdate();
        }
        GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
        yield return null;
    }
    public AudioSource dmg_audio;
    public AudioSource protect_audio;
}
