using DG.Tweening;

using UnityEngine;

public class Saw : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        // One full turn every 0.3 seconds, repeating forever at constant speed.
        transform.DORotate(new Vector3(0f, 0f, 360f), 0.3f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart)
            .SetEase(Ease.Linear);
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
