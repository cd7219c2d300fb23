/*
 * Trigger zone that swaps the scene's main music. It gives GameMusic a new loop clip and MusicLoop
 * a new intro clip, then stops playback.
 */
using UnityEngine;

public class MusicSwapper : MonoBehaviour
{
    ///// CONFIG /////

    public AudioClip newIntroToPlay;
    public AudioClip newLoopToPlay;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            GameObject.Find("/GameMusic").GetComponent<AudioSource>().clip = newLoopToPlay;
            GameObject.Find("/GameMusic").GetComponent<AudioSource>().Stop();
            GameObject.Find("/GameMusic").GetComponent<MusicLoop>().musicStart = newIntroToPlay;
            // The clips are assigned and the source stopped before this static flag on MusicLoop
            // is raised.
            MusicLoop.needRetrigger = true;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.3f, 0.4f, 1f, 1f);
        BoxCollider2D bc = GetComponent<BoxCollider2D>();

        // Draws the zone as a blue cube at the transform position, using the collider's size.
        Gizmos.DrawCube(transform.position, new Vector2(bc.size.x, bc.size.y));
    }
}
