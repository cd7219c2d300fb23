/*
 * Runs on scene start to grant unlocks based on the saved adventure_progress: at 4 it unlocks
 * break-the-target, at 6 it unlocks final-destination and marks boss 5 complete, and any other
 * value goes straight to the world map. In both unlock cases a popup slides in from the right;
 * once it settles, any of four buttons leaves for the world map at 4 or the title screen at 6.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Unlock : MonoBehaviour
{
    public GameObject pop_btt;
    public GameObject pop_fd;
    private GameObject pop;

    public bool canSkip;

    private void Start()
    {
        // The flags are written before the popup animates, so they are set even if the player
        // never sees or dismisses it.
        if (PlayerPrefs.GetInt("adventure_progress") == 4)
        {
            PlayerPrefs.SetInt("global_breakTheTarget_unlocked", 1);
            StartCoroutine(Anim());
        }
        else if (PlayerPrefs.GetInt("adventure_progress") == 6)
        {
            PlayerPrefs.SetInt("global_finalDestination_unlocked", 1);
            PlayerPrefs.SetInt("boss5_completed", 1);
            StartCoroutine(Anim());
        }
        else
        {
            SceneManager.LoadScene("Scenes/Adventure/World Map");
        }
    }

    IEnumerator Anim()
    {
        if (PlayerPrefs.GetInt("adventure_progress") == 4)
        {
            pop = pop_btt;
        }
        else
        {
            pop = pop_fd;
        }

        // Starting at x 1300 and moving 50 per fixed step, the popup reaches 0 after 26 steps; the
        // assignment after the loop pins it at exactly 0 for distances the step does not divide
        // evenly.
        pop.GetComponent<RectTransform>().anchoredPosition = new Vector2(1300, 0);

        while (pop.GetComponent<RectTransform>().anchoredPosition.x > 0)
        {
            pop.GetComponent<RectTransform>().anchoredPosition = new Vector2(pop.GetComponent<RectTransform>().anchoredPosition.x - 50, 0);
            yield return new WaitForFixedUpdate();
        }

        pop.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        yield return new WaitForSeconds(0.5f);
        // Input is only read from this point, half a second after the popup stops, so presses
        // during the slide are ignored.
        canSkip = true;
    }

    private void Update()
    {
        if (canSkip)
        {
            if (Input.GetButtonDown("Submit") || Input.GetButtonDown("Cancel") || Input.GetButtonDown("Y") || Input.GetButtonDown("X"))
            {
                // Progress is read again here rather than kept from Start, so it must still be 4
                // or 6 for the right scene to load.
                if (PlayerPrefs.GetInt("adventure_progress") == 4)
                {
                    SceneManager.LoadScene("Scenes/Adventure/World Map");
                }
                else
                {
                    SceneManager.LoadScene("Scenes/TitleScreen");
                }
            }
        }
    }
}
