/*
 * Plays a defeat cutscene from Start and ends by loading the World Map scene. It resets
 * Config.Health to 3, sets Config.levelCompleted, destroys /DeathPit, /DeathPit2 and the camera's
 * CameraFollow, and detaches the camera. It then stops the player through the static Movement
 * flags, animator bools and a zeroed velocity. After sounds and a music cut, this object arcs away
 * past its far side while the character is made kinematic without a collider. The
 * /Globals/TransitionTo sprite then fades to black before the scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using XInputDotNetPure;

public class _NanoKilled : MonoBehaviour {

    public AudioSource chialage;
    public AudioSource kirbymusic;
    public AudioSource herewego;

    void Start () {
        StartCoroutine(KilledAnimation());
    }

    IEnumerator KilledAnimation() {
        Config.Health = 3;
        Config.levelCompleted = true;
        
        Destroy(GameObject.Find("/DeathPit"));
        Destroy(GameObject.Find("/DeathPit2"));
        Destroy(GameObject.Find("/Character/Main Camera").GetComponent<CameraFollow>());
        // Once unparented, the camera stays where it is instead of moving with the character.
        GameObject.Find("/Character/Main Camera").transform.parent = null;
        GamePad.SetVibration(PlayerIndex.One, 0f, 0f);

        // flipX depends on which side of the character this object is on. The exit path below uses
        // the same test but sets the opposite flip.
        if (transform.position.x > Config.Character.transform.position.x) {
            GetComponent<SpriteRenderer>().flipX = true;
        } else {
            GetComponent<SpriteRenderer>().flipX = false;
        }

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
        Config.Character.GetComponent<Rigidbody2D>().velocity = new Vector2 (0, 0);


        // 0.5 s after the cutscene starts, the object named GameMusic is destroyed, and 0.8 s
        // later chialage plays.
        yield return new WaitForSeconds(0.5f);
        Destroy(GameObject.Find("/GameMusic"));
        yield return new WaitForSeconds(0.8f);

        chialage.Play();

        yield return new WaitForSeconds(5.1f);

        // The path has three points: the start, a point 2 units outward and 1.2 up, then 3.1
        // outward and 8 down. With this object at (4, 2) and the character to its left, the points
        // are (6, 3.2) and (7.1, −6).
        var path = new Vector3[3];
        path[0] = transform.position;
        GetComponent<SpriteRenderer>().sortingOrder = 99;

        if (transform.position.x > Config.Character.transform.position.x) {
            path[1] = new Vector2((transform.position.x + 2f), (transform.position.y + 1.2f));
            path[2] = new Vector2((transform.position.x + 3.1f), (transform.position.y - 8f));
            GetComponent<SpriteRenderer>().flipX = false;
        } else {
            path[1] = new Vector2((transform.position.x - 2f), (transform.position.y + 1.2f));
            path[2] = new Vector2((transform.position.x - 3.1f), (transform.position.y - 8f));
            GetComponent<SpriteRenderer>().flipX = true;
        }

        // 11 is a speed in units per second because of SetSpeedBased, and 7 is the path's curve
        // resolution.
        transform.DOPath(path,11f,PathType.CatmullRom,PathMode.Ignore,7).SetEase(Ease.Linear).SetSpeedBased(true);

        yield return new WaitForSeconds(1f);        
        
        Config.Character.GetComponent<SpriteRenderer>().sortingOrder = 99;
        Config.Character.GetComponent<Animator>().SetBool("isRunning", false);
        Config.Character.GetComponent<Animator>().SetBool("isLevelCompleted", true);
        Config.Character.GetComponent<Rigidbody2D>().isKinematic = true;
        Config.Character.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        Config.Character.GetComponent<BoxCollider2D>().enabled = false;

        kirbymusic.Play();

        yield return new WaitForSeconds(2.8f);

        herewego.Play();

        yield return new WaitForSeconds(0.6f);

        // Alpha rises by 0.01 per fixed step, so the fade takes about 100 fixed steps; at a 0.02 s
        // timestep that is roughly 2 s.
        float alpha = 0f;

        while (alpha < 1) {
            // The transition object is looked up by path on every step, so it must exist at
            // /Globals/TransitionTo.
            GameObject.Find("/Globals/TransitionTo").GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, alpha);
            alpha += 0.01f;
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(1f);

        UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/Adventure/World Map");
    }
}
