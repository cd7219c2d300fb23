/*
 * Flies a projectile in a straight line toward where the character stood at spawn and shakes the
 * camera. Update moves it unless disabled and destroys it far off-screen. On entering the arena it
 * spawns Fire and removes itself. Two coroutines cycle the Ball and Static sprites while those
 * objects exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class _Projectile : MonoBehaviour
{
	public GameObject Ball;
	public GameObject Static;
	public GameObject Fire;
	public AudioSource sfx_wave;
	public Sprite[] BallAnim;
    public Sprite[] StaticAnim;
	Vector3 moveDirection;
	public float speed = 20;
	public bool disabled;


	void Start()
	{
		if (Config.Character != null)
		{
			// Aimed once here, with no homing afterward; without a character it flies right.
			Vector3 direction = (Config.Character.transform.position - transform.position).normalized;
			moveDirection = direction;

			// Points the sprite along the flight: a target straight below gives Atan2(-1, 0),
			// which is -90 degrees.
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler(0, 0, angle);
		}
		else
			moveDirection = Vector3.right;

		// Spawn shake uses force 1, and the impact shake below uses 2.
		CameraFollow.ShakeForce = 1;
		CameraFollow.ShakeCamera = true;

		StartCoroutine(Ball_Anim());
		StartCoroutine(Static_Anim());
	}
	
	void Update()
	{
		// Public flag; while true the projectile neither moves nor runs the checks below.
		if (disabled) {return;}

		// Scaled by frame time, so at 60 fps each frame moves it about 0.33 units.
		transform.position += moveDirection * speed * Time.deltaTime;

		// Anything beyond 50 units on either axis counts as off-screen and is destroyed.
		if (Mathf.Abs(transform.position.x) > 50 || Mathf.Abs(transform.position.y) > 50) { Destroy(gameObject); return; }

		// The arena box is x in (-9, 9) and y below 7. On entry the projectile spawns Fire at y =
		// 8, parks itself at (49, 49) and is destroyed at the end of the frame.
		if (transform.position.x > -9 && transform.position.x < 9 && transform.position.y < 7)
		{
            CameraFollow.ShakeForce = 2;
            CameraFollow.ShakeCamera = true;

			Instantiate(Fire, new Vector2(transform.position.x, 8), Quaternion.identity);
			transform.position = new Vector3(49, 49, 0);
			disabled = true;
			Destroy(gameObject);
        }
	}

    IEnumerator Run()
	{
		yield return null;
	}

	IEnumerator FadeAllLights()
	{
		// Ball dims 0.1 and Static 0.2 per physics step, so a Ball intensity of 1 needs ten steps.
		while (Ball.GetComponent<Light2D>().intensity > 0)
		{
			Ball.GetComponent<Light2D>().intensity -= 0.1f;
			Static.GetComponent<Light2D>().intensity -= 0.2f;
			yield return new WaitForFixedUpdate();
		}
	}

	IEnumerator Ball_Anim()
	{
		// A destroyed object compares equal to null in Unity, so Ball is checked again after each
		// wait; BallAnim needs at least six sprites.
		while (Ball != null)
		{
	        if (Ball == null) { yield break; }
	        Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[0];
	        yield return new WaitForSeconds(0.06f);

	        if (Ball == null) { yield break; }
	        Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[1];
	        yield return new WaitForSeconds(0.06f);

	        if (Ball == null) { yield break; }
	        Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[2];
	        yield return new WaitForSeconds(0.06f);

	        if (Ball == null) { yield break; }
	        Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[3];
	        yield return new WaitForSeconds(0.06f);

	        if (Ball == null) { yield break; }
	        Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[4];
	        yield return new WaitForSeconds(0.06f);

	        if (Ball == null) { yield break; }
	        Ball.GetComponent<SpriteRenderer>().sprite = BallAnim[5];
	        yield return new WaitForSeconds(0.06f);
		}
	}
	
	IEnumerator Static_Anim()
	{
		// Same pattern with 0.07 s frames; StaticAnim needs at least five sprites.
		while (Static != null)
		{
	        if (Static == null) { yield break; }
	        Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[0];
	        yield return new WaitForSeconds(0.07f);

	        if (Static == null) { yield break; }
	        Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[1];
	        yield return new WaitForSeconds(0.07f);

	        if (Static == null) { yield break; }
	        Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[2];
	        yield return new WaitForSeconds(0.07f);

	        if (Static == null) { yield break; }
	        Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[3];
	        yield return new WaitForSeconds(0.07f);

	        if (Static == null) { yield break; }
	        Static.GetComponent<SpriteRenderer>().sprite = StaticAnim[4];
	        yield return new WaitForSeconds(0.07f);
		}
	}
}
