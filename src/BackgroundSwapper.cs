/*
 * Crossfades mesh objects in turn: Start shows only the first, then a coroutine fades the current
 * one out and the next in, holds for waitTime seconds and repeats, wrapping after the last. Alpha
 * is set through per-renderer property blocks.
 */
using UnityEngine;
using System.Collections;

public class BackgroundSwapper : MonoBehaviour
{
    public GameObject[] backgrounds; 
    public float transitionSpeed = 3f; 
    public float waitTime = 20f; 
    private int currentIndex = 0;

    void Start()
    {
        for (int i = 0; i < backgrounds.Length; i++)
        {
            SetAlpha(backgrounds[i], i == 0 ? 1f : 0f);
        }

        StartCoroutine(SwapLoop());
    }

    IEnumerator SwapLoop()
    {
        while (true)
        {
            // Wraps around, so with three backgrounds index 2 is followed by 0.
            int nextIndex = (currentIndex + 1) % backgrounds.Length;

            float timer = 0f;
            while (timer < transitionSpeed)
            {
                // transitionSpeed is a duration, so with 3 a timer of 1.5 gives both alphas 0.5.
                float t = timer / transitionSpeed;
                SetAlpha(backgrounds[currentIndex], 1f - t);
                SetAlpha(backgrounds[nextIndex], t);
                timer += Time.deltaTime;
                yield return null;
            }

            // The loop ends with t still below 1, so these two calls set the exact end values.
            SetAlpha(backgrounds[currentIndex], 0f);
            SetAlpha(backgrounds[nextIndex], 1f);

            currentIndex = nextIndex;

            yield return new WaitForSeconds(waitTime);
        }
    }

    void SetAlpha(GameObject go, float alpha)
    {
        MeshRenderer mr = go.GetComponent<MeshRenderer>();
        if (mr != null)
        {
            MaterialPropertyBlock mpb = new MaterialPropertyBlock();
            mr.GetPropertyBlock(mpb);

            Color color = mpb.GetColor("_Color");
            // An unset color reads back as clear, so white becomes the base.
            if (color == Color.clear)
                color = Color.white;

            color.a = alpha;
            mpb.SetColor("_Color", color);

            mr.SetPropertyBlock(mpb);
        }
    }
}
