/*
 * When this trigger touches Ground while the source's vertical speed is exactly zero, the source
 * gets its dead animation flag, the trigger is disabled and the source is destroyed a second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallCheckAction : MonoBehaviour {

    [SerializeField] public BoxCollider2D triggerBox;
    [SerializeField] public GameObject source;

    [SerializeField] public AudioSource audiosource;
    [SerializeField] public AudioClip dead;
    public bool isDead;


    void OnTriggerStay2D(Collider2D other) {
        if (other.gameObject.layer == LayerMask.NameToLayer("Ground")) {
            if (source.GetComponent<Rigidbody2D>().velocity.y == 0 && !isDead) {
                StartCoroutine(Deadize());
            }
            
        }
    }

    IEnumerator Deadize() {
        // Set first, because OnTriggerStay2D repeats every physics step and would otherwise start
        // a second coroutine.
        isDead = true;
        if (Config.Health > 0) {
            audiosource.clip = dead;
            audiosource.Play();
        }
        

        source.GetComponent<Animator>().SetBool("dead", true);

        triggerBox.GetComponent<BoxCollider2D>().enabled = false;

        yield return new WaitForSeconds(1f);
        Destroy(source);
    }
}
