/*
 * When the player touches the portal, it resets Config.Health to 3, freezes the player and removes
 * player control, then fades in a white overlay while zooming the pixel-perfect camera. Finally it
 * destroys the music object and loads the bonus stage chosen by BonusStageID, which ranges from 1
 * to 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Experimental.Rendering.Universal;

public class BonusStagePortal : MonoBehaviour
{
    /// <summary>
    /// Static, so once any portal starts a transition, every portal ignores further player contact.
    /// </summary>
    public static bool toBonusStageBool;
    [Range(1, 4)] public int BonusStageID = 1;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player" && !toBonusStageBool)
        {
            StartCoroutine(ToBonusStage());
        }
    }

    IEnumerator ToBonusStage()
    {
        toBonusStageBool = true;
        
        Config.Health = 3;
        Config.Character.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        Config.Character.GetComponent<Rigidbody2D>().isKinematic = true;
        Config.Character.GetComponent<Animator>().SetBool("isRunning", false);
        Movement.haveControl = false;
        // The camera must be moved under TransitionTo first, because the loop below finds its
        // component at that new path.
        GameObject.Find("/Character/Main Camera").transform.parent = GameObject.Find("/Globals/TransitionTo").transform;
        GetComponent<AudioSource>().Play();

        // Alpha grows by 0.015 per fixed step, so starting from 0 the fade takes 67 steps, with
        // assetsPPU rising by 1 on each of them.
        while (GameObject.Find("/Globals/TransitionTo").GetComponent<SpriteRenderer>().color.a < 1)
        {
            GameObject.Find("/Globals/TransitionTo").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, GameObject.Find("/Globals/TransitionTo").GetComponent<SpriteRenderer>().color.a + 0.015f);
            GameObject.Find("/Globals/TransitionTo/Main Camera/Component").GetComponent<PixelPerfectCamera>().assetsPPU += 1;
            yield return new WaitForFixedUpdate();
        }

        Destroy(GameObject.FindGameObjectWithTag("GameMusic"));
        SceneManager.LoadScene("Scenes/Adventure/StageBonus" + BonusStageID);
    }
}
