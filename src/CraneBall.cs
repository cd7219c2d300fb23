/*
 * A crane-game ball that restores its saved position, rotation and trophy picture from PlayerPrefs
 * in Start, then writes them back every 16 of its own physics steps. While the static
 * fnc_UpdateBall is true, each ball rolls a new random trophy on every FixedUpdate and shows it on
 * its first child's SpriteRenderer. All keys are built from ballNumber, so balls sharing a number
 * read and overwrite the same saved state. Saving is skipped entirely while CraneClaw.activated is
 * true.
 */
using UnityEngine;

public class CraneBall : MonoBehaviour
{
    /// <summary>
    /// Sprites for trophy numbers 1 to 21; a saved number selects the field with the same suffix,
    /// so reordering them changes which picture a saved ball shows.
    /// </summary>
    public Sprite trophyChoice1;
    public Sprite trophyChoice2;
    public Sprite trophyChoice3;
    public Sprite trophyChoice4;
    public Sprite trophyChoice5;
    public Sprite trophyChoice6;
    public Sprite trophyChoice7;
    public Sprite trophyChoice8;
    public Sprite trophyChoice9;
    public Sprite trophyChoice10;
    public Sprite trophyChoice11;
    public Sprite trophyChoice12;
    public Sprite trophyChoice13;
    public Sprite trophyChoice14;
    public Sprite trophyChoice15;
    public Sprite trophyChoice16;
    public Sprite trophyChoice17;
    public Sprite trophyChoice18;
    public Sprite trophyChoice19;
    public Sprite trophyChoice20;
    public Sprite trophyChoice21;
    /// <summary>
    /// Holds the sprite picked by the latest roll in FixedUpdate, which is applied to the first
    /// child right after the roll.
    /// </summary>
    Sprite Trophy;
    public GameObject TrophyContainer;

    /// <summary>
    /// Identifies this ball in every PlayerPrefs key; for example, ballNumber 3 uses ball3_x,
    /// ball3_y, ball3_z and ball3_trophy.
    /// </summary>
    public int ballNumber;
    /// <summary>
    /// Static, so one assignment affects every ball at once; nothing in this class sets it back to
    /// false, so rolling repeats on each physics step while it stays true.
    /// </summary>
    public static bool fnc_UpdateBall;

    private void Start()
    {
        Random.Range(1, 22);
        // With no saved keys, position and angle default to 0, so a ball with no save starts at
        // the world origin with no rotation.
        transform.position = new Vector2(PlayerPrefs.GetFloat("ball" + ballNumber + "_x", 0), PlayerPrefs.GetFloat("ball" + ballNumber + "_y", 0));
        transform.eulerAngles = new Vector3(0, 0, PlayerPrefs.GetFloat("ball" + ballNumber + "_z", 0));

        // The stored number picks the child's sprite; a missing key reads as 0, as does any value
        // outside 1 to 21, matches no branch and leaves the scene's sprite in place while
        // TrophyNumber keeps its default of 1, which the next save then writes out.
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 1)
        {
            // GetComponent<SpriteRenderer>().transform is this same transform, so this targets the
            // first child, as FixedUpdate does.
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice1;
            TrophyNumber = 1;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 2)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice2;
            TrophyNumber = 2;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 3)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice3;
            TrophyNumber = 3;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 4)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice4;
            TrophyNumber = 4;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 5)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice5;
            TrophyNumber = 5;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 6)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice6;
            TrophyNumber = 6;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 7)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice7;
            TrophyNumber = 7;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 8)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice8;
            TrophyNumber = 8;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 9)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice9;
            TrophyNumber = 9;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 10)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice10;
            TrophyNumber = 10;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 11)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice11;
            TrophyNumber = 11;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 12)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice12;
            TrophyNumber = 12;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 13)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice13;
            TrophyNumber = 13;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 14)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice14;
            TrophyNumber = 14;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 15)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice15;
            TrophyNumber = 15;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 16)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice16;
            TrophyNumber = 16;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 17)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice17;
            TrophyNumber = 17;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 18)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice18;
            TrophyNumber = 18;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 19)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice19;
            TrophyNumber = 19;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 20)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice20;
            TrophyNumber = 20;
        }
        if (PlayerPrefs.GetInt("ball" + ballNumber + "_trophy") == 21)
        {
            GetComponent<SpriteRenderer>().transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = trophyChoice21;
            TrophyNumber = 21;
        }
    }

    /// <summary>
    /// The trophy number written by SaveBall; only Start and the roll change it, so it must be kept
    /// in step with the child's sprite by hand.
    /// </summary>
    public int TrophyNumber = 1;
    /// <summary>
    /// Each ball keeps its own counter, so every ball saves once per 16 of its physics steps.
    /// </summary>
    public int count;

    private void FixedUpdate()
    {
        if (fnc_UpdateBall == true)
        {
            // With int arguments the upper bound is excluded, so number is 1 to 21, one value per
            // trophy field, each equally likely.
            int number = Random.Range(1, 22);

            if (number == 1)
            {
                Trophy = trophyChoice1;
            }
            if (number == 2)
            {
                Trophy = trophyChoice2;
            }
            if (number == 3)
            {
                Trophy = trophyChoice3;
            }
            if (number == 4)
            {
                Trophy = trophyChoice4;
            }
            if (number == 5)
            {
                Trophy = trophyChoice5;
            }
            if (number == 6)
            {
                Trophy = trophyChoice6;
            }
            if (number == 7)
            {
                Trophy = trophyChoice7;
            }
            if (number == 8)
            {
                Trophy = trophyChoice8;
            }
            if (number == 9)
            {
                Trophy = trophyChoice9;
            }
            if (number == 10)
            {
                Trophy = trophyChoice10;
            }
            if (number == 11)
            {
                Trophy = trophyChoice11;
            }
            if (number == 12)
            {
                Trophy = trophyChoice12;
            }
            if (number == 13)
            {
                Trophy = trophyChoice13;
            }
            if (number == 14)
            {
                Trophy = trophyChoice14;
            }
            if (number == 15)
            {
                Trophy = trophyChoice15;
            }
            if (number == 16)
            {
                Trophy = trophyChoice16;
            }
            if (number == 17)
            {
                Trophy = trophyChoice17;
            }
            if (number == 18)
            {
                Trophy = trophyChoice18;
            }
            if (number == 19)
            {
                Trophy = trophyChoice19;
            }
            if (number == 20)
            {
                Trophy = trophyChoice20;
            }
            if (number == 21)
            {
                Trophy = trophyChoice21;
            }

            // Number and sprite are set together, so the next save stores the number matching what
            // is shown; a roll whose field is unassigned sets a null sprite but still records the
            // number.
            TrophyNumber = number;
            transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = Trophy;
        }

        // The counter advances on every physics step whether or not a roll happened; at a 0.02 s
        // fixed step, 16 steps means a save about every 0.32 s.
        count++;

        // Saves come after 16 physics steps of this ball.
        if (count > 15)
        {
            SaveBall();
            count = 0;
        }
    }

    /// <summary>
    /// Writes this ball's four keys; it does not call PlayerPrefs.Save, so writing to disk is left
    /// to Unity's own save on quit.
    /// </summary>
    private void SaveBall()
    {
        // While the flag is set, no save happens, so the stored state stays at the last save
        // before the flag was set; if the scene reloads before saving resumes, a ball moved in
        // that time comes back at its older position.
        if (!CraneClaw.activated)
        {
            PlayerPrefs.SetFloat("ball" + ballNumber + "_x", transform.position.x);
            PlayerPrefs.SetFloat("ball" + ballNumber + "_y", transform.position.y);
            PlayerPrefs.SetFloat("ball" + ballNumber + "_z", transform.eulerAngles.z);
            PlayerPrefs.SetInt("ball" + ballNumber + "_trophy", TrophyNumber);
        }
    }
}
