using DG.Tweening;
using UnityEngine;
using UnityEngine.UIElements;

public class _Wall : MonoBehaviour
{
    int choice = 1;
    // Start is called before the first frame update
    void Start()
    {
        // Integer Range excludes the upper bound, so choice is 1, 2 or 3, matching children t1 to
        // t3.
        choice = Random.Range(1,4);
        transform.Find("t"+choice.ToString()).gameObject.transform.DOScale(new Vector3(1,1,1),0.3f).SetEase(Ease.InOutBack);
    }
    void Update(){
        
    }
}
