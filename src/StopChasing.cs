/*
 * When the player enters this trigger while the root DarkMoony's bossIsAlive is true, it clears
 * that flag, so later entries do nothing. It then moves DarkMoony to (320,85) over 3s and destroys
 * the Circle child and the root Laser.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

using TMPro;

public class StopChasing : MonoBehaviour {
	void Start () {
		
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		
		if(GameObject.Find("/DarkMoony").GetComponent<DarkMoony>().bossIsAlive == true && other.gameObject.tag == "Player") {
			
			GameObject.Find("/DarkMoony").GetComponent<DarkMoony>().bossIsAlive = false;
			
			GameObject.Find("/DarkMoony").transform.DOMove(new Vector3(320, 85, 0), 3).SetEase(Ease.Linear);
			
			Object.Destroy(GameObject.Find("/DarkMoony/Circle"));
			Object.Destroy(GameObject.Find("/Laser"));
			
		}
		
	}
}
