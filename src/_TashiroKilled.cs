/*
 * Plays the boss-defeat sequence and then loads the world map. KilledAnimation resets health,
 * marks the level complete, removes both death pits, frees the camera and takes all control from
 * the player. After timed sound cues the object flies along a curve downward, the character is
 * frozen in a level-complete pose and a full-screen sprite fades to black before the scene change.
 */
using System.Collections;
using System.Collections.Generic;
using XInputDotNetPure;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Experimental.Rendering.Universal;

public class _TashiroKilled : MonoBehaviour
{
    public AudioSource chialage;
    public AudioSource kirbymusic;
    public AudioSource herewego;
        
        void Start() { StartCoroutine(KilledAnimation()); }
        
        IEnumerator KilledAnimation()
        {
        	Config.Health = 3;
        	Config.levelCompleted = true;
	Tashiro_core.farther = false;
	            Destroy(GameObject.Find("/DeathPit"));
            Destroy(GameObject.Find("/DeathPit2"));
            // The follow script is removed before unparenting so the camera stays where it is.
            Destroy(GameObject.Find("/Character/Main Camera").GetComponent<CameraFollow>());
            GameObject.Find("/Character/Main Camera").transform.parent = null;
            GamePad.SetVibration(PlayerIndex.One, 0, 0);
            // Faces left when right of the character, and the path branch below flips it to face
            // the way it flies.
            if (transform.position.x > Config.Character.transform.position.x) { GetComponent<SpriteRenderer>().flipX = true; } else { GetComponent<SpriteRenderer>().flipX = false; }
            Movement.haveControl = false;
            Movement.canMove = false;
            Movement.canJump = false;
            Movement.canRoll = false;
            Movement.isRolling = false;
            Movement.isJumping = false;
            Config.canPause = false;
            Config.Character.GetComponent<Animator>().SetBool("isJumping", false);
            Config.Character.GetComponent<Animator>().SetBool("isRolling", false);
            Config.Character.GetComponent<Animator>().SetBool("isRunning", false);
            Config.Character.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            // 3.3 seconds pass in all before the path starts.
            yield return new WaitForSeconds(0.5f);
            Destroy(GameObject.Find("/GameMusic"));
            yield return new WaitForSeconds(0.8f);
            chialage.Play();
            yield return new WaitForSeconds(2f);
         
	         // Three points: the current spot, 2 out and 1.2 up, then 3.1 out and 8 down, always
	         // on the side away from the character.
	         Vector3[] pathPoints = new Vector3[3];
            pathPoints[0] = transform.position;
            GetComponent<SpriteRenderer>().sortingOrder = 99;
           if (transform.position.x>Config.Character.transform.position.x)
           {
            pathPoints[1] = new Vector2(transform.position.x+2, transform.position.y+1.2f);
            pathPoints[2] = new Vector2(transform.position.x+3.1f, transform.position.y-8);
            GetComponent<SpriteRenderer>().flipX = false;
           }
           else
           {
            pathPoints[1] = new Vector2(transform.position.x-2, transform.position.y+1.2f);
            pathPoints[2] = new Vector2(transform.position.x-3.1f, transform.position.y-8);
            GetComponent<SpriteRenderer>().flipX = true;
           }

            // SetSpeedBased makes 11 a speed in units per second rather than a duration; 7 is the
            // path resolution.
            transform.DOPath(pathPoints, 11.0f, PathType.CatmullRom, PathMode.Ignore, 7).SetEase(Ease.Linear).SetSpeedBased();
            // The path keeps running during this and the later waits.
            yield return new WaitForSeconds(2);
            
            Config.Character.GetComponent<SpriteRenderer>().sortingOrder = 99;
            Config.Character.GetComponent<Animator>().SetBool("isRunning", false);
            Config.Character.GetComponent<Animator>().SetBool("isLevelCompleted", true);
            // Kinematic with the collider off, physics no longer moves the character.
            Config.Character.GetComponent<Rigidbody2D>().isKinematic = true;
            Config.Character.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            Config.Character.GetComponent<BoxCollider2D>().enabled = false;
            kirbymusic.Play();
            yield return new WaitForSeconds(2.8f);
            herewego.Play();
            yield return new WaitForSeconds(0.6f);
            float alpha = 0;
            // Alpha rises 0.01 per physics step, about 100 steps, roughly 2 s at Unity's default
            // 0.02 s step.
            while (alpha<1.0f)
            {
                GameObject.Find("/Globals/TransitionTo").GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, alpha);
                alpha = alpha+0.01f;
                yield return new WaitForFixedUpdate();
            }

            yield return new WaitForSeconds(1.0f);

            SceneManager.LoadScene("Scenes/Adventure/World Map");

	}

}
