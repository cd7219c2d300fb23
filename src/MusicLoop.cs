using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on /GameMusic beside its AudioSource: plays musicStart once, then the AudioSource's clip
/// on loop. It starts again whenever MusicSwapper raises needRetrigger.
/// </summary>
public class MusicLoop : MonoBehaviour
{
    public AudioClip musicStart;
    public static bool needRetrigger;

    void Start()
    {
        StartCoroutine(PlayMusic());
    }

    void Update()
    {
        if (needRetrigger)
        {
            needRetrigger = false;
            StopAllCoroutines();
            StartCoroutine(PlayMusic());
        }
    }

    IEnumerator PlayMusic()
    {
        AudioSource source = GetComponent<AudioSource>();
        source.Stop();
        if (musicStart != null)
        {
            source.PlayOneShot(musicStart);
            yield return new WaitForSeconds(musicStart.length);
        }
        source.loop = true;
        source.Play();
    }
}
