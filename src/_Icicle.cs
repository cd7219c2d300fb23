/*
 * Grows a spawned icicle in, then slides it to x = ±45 over 3 s, moving right if it spawned at x <
 * 0 and left otherwise. It is destroyed when the slide completes.
 */
using UnityEngine;
using DG.Tweening;

public class _Icicle : MonoBehaviour {

	void Start () {
		transform.DOScale(new Vector3(1f, 1f, 1f), 0.6f).SetEase(Ease.InOutBack);
		if(transform.position.x < 0) {
			GetComponent<SpriteRenderer>().flipX = false;
			transform.DOMoveX (45f, 3f, false).SetEase (Ease.InSine).OnComplete(delegate() {
				Destroy (gameObject);
			});
		} else {
			GetComponent<SpriteRenderer>().flipX = true;
			transform.DOMoveX (-45f, 3f, false).SetEase (Ease.InSine).OnComplete(delegate() {
				Destroy (gameObject);
			});
		}
	}
	
}
