/*
 * Plays each anim frame for 0.1s from Start, then hides the sprite and disables the BoxCollider2D,
 * destroying itself 0.8s later; 5 frames give about 1.3s of life.
 */
using System.Collections;
using UnityEngine;

public class _Laser : MonoBehaviour
{
	public Sprite[] anim;
	
    void Start()
    {
        StartCoroutine(Animate());
    }
	
	IEnumerator Animate() {
		
		for(int i = 0; i < anim.Length; i++) {
			
			GetComponent<SpriteRenderer>().sprite = anim[i];
			
			yield return new WaitForSeconds(0.1f);
			
		}
		
		
		GetComponent<SpriteRenderer>().enabled = false;
		
		GetComponent<BoxCollider2D>().enabled = false;
		
		yield return new WaitForSeconds(0.8f);
		
		Object.Destroy(this.gameObject);
		
	}
}
