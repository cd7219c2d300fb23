/*
 * Trigger zone that switches between two music tracks already playing in the scene. It mutes one,
 * sets the other to 0.64 and tints the stage background to match.
 */
using UnityEngine;

public class DuoMusicSwapper : MonoBehaviour
{
    ///// CONFIG /////

    public enum MusicToFocus
    {
        Retro,
        Metal
    }

    public MusicToFocus musicToFocus = MusicToFocus.Retro;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if(musicToFocus == MusicToFocus.Retro)
            {
                GameObject.Find("/GameMusic").GetComponent<AudioSource>().volume = 0.64f;
                GameObject.Find("/GameMusic2").GetComponent<AudioSource>().volume = 0.00f;
                // White leaves the background sprite untinted. The Metal branch uses pure red.
                GameObject.Find("/Globals/StageBackground/W1").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
            if (musicToFocus == MusicToFocus.Metal)
            {
                GameObject.Find("/GameMusic").GetComponent<AudioSource>().volume = 0.00f;
                GameObject.Find("/GameMusic2").GetComponent<AudioSource>().volume = 0.64f;
                GameObject.Find("/Globals/StageBackground/W1").GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 0.7f, 0f, 0.6f);
        BoxCollider2D bc = GetComponent<BoxCollider2D>();

        // Draws the zone at the transform position, using the collider's size.
        Gizmos.DrawCube(transform.position, new Vector2(bc.size.x, bc.size.y));
    }
}
