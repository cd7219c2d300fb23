/*
 * On player contact it saves progress 6 and marks boss5 completed. It then loads FinalDestination
 * if global_finalDestination_unlocked is nonzero, else UnlockScene; a missing key counts as 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TriggerEnds : MonoBehaviour {
	
	void Start () {
		
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		
		if(other.gameObject.tag == "Player") {
			
			PlayerPrefs.SetInt("adventure_progress", 6);
			PlayerPrefs.SetInt("boss5_completed", 1);

			if (PlayerPrefs.GetInt("global_finalDestination_unlocked", 0) == 0)
            {
				SceneManager.LoadScene("Scenes/UnlockScene");
            }
            else
            {
				SceneManager.LoadScene("Scenes/Adventure/FinalDestination");
			}
			
		}
		
	}

}
