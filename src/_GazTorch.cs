/*
 * Runs a thrown-torch attack. The torch scales in and, after 1.2 s, flies along a curved path to
 * the character's x at height 7. When the path completes, the torch is moved out of view, the Fire
 * object is placed and raised, an explosion sprite sequence plays with controller vibration, and
 * go is set. Run polls go each fixed step, then clears Nanofive_core.isAttacking, keeps the fire
 * for 8.5 s, shrinks it and destroys this object. Anim cycles the fire sprites for the object's
 * whole life.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using XInputDotNetPure;

public class _GazTorch : MonoBehaviour {

    public Sprite[] anim;
    public Sprite[] explosionAnim;

    public GameObject Torch;
    public GameObject Fire;
    public GameObject Explosion;

    public AudioSource sfx_throw;
    public AudioSource sfx_boom;
    public AudioSource sfx_burning;

    /// <summary>
    /// Set only by the path's OnComplete callback; Run waits on it before clearing the attack flag.
    /// </summary>
    public bool go;

    void Start () {
        StartCoroutine(Run());
        StartCoroutine(Anim());
    }

    IEnumerator Run() {
        Torch.transform.DOScale(new Vector3(1f,1f,1f),0.30f).SetEase(Ease.InOutBack);

        yield return new WaitForSeconds(1.2f);

        // The target is captured once at throw time, so the torch does not track the character
        // afterwards.
        var targetPosition = new Vector3(Config.Character.transform.position.x, Config.Character.transform.position.y);

        // The arc height is a third of the distance minus 2.4, floored at zero. For example, a
        // distance of 12 gives 4 − 2.4 = 1.6 units above the torch at the midpoint, and any
        // distance under 7.2 gives no lift.
        var curveHeight = Vector3.Distance(this.Torch.gameObject.transform.position, Config.Character.transform.position) / 3 - 2.4f;
        if (curveHeight < 0) {
            curveHeight = 0;
        }

        var path = new[] {
        Torch.gameObject.transform.position,
        new Vector3((Torch.gameObject.transform.position.x + targetPosition.x)/2,Torch.gameObject.transform.position.y + curveHeight,0),
        new Vector3(targetPosition.x, 7,0)
        };

        sfx_throw.Play();

        // The child "Square" spins 1200° per second with endless incremental loops, so it keeps
        // turning until the object is destroyed.
        Torch.transform.Find("Square").transform.DORotate(new Vector3(0,0,1200),1f,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);

        // Because of SetSpeedBased, 14 is a speed in units per second rather than a duration, so
        // longer throws take longer to land.
        Torch.transform.transform.DOPath(path,14f,PathType.CatmullRom,PathMode.Ignore).SetEase(Ease.Linear).SetSpeedBased(true).OnComplete(() =>
        {
            // Hide Torch
            Torch.transform.position = new Vector2(-9999,-9999);

            // Start burning sounds
            sfx_boom.Play();
            sfx_burning.Play();

            // And fire it up
            Fire.transform.position = new Vector2(targetPosition.x,6);
            
            // + add explosion
            StartCoroutine(ExplosionAnim());

            // Launch bullet Death check
            go = true;

            // Flame up!
            Fire.transform.DOMoveY(7,0.6f,false).SetEase(Ease.OutQuad);  
        });

        // Polling the flag keeps the isAttacking reset until after impact, however long the flight
        // took.
        while (go == false) {
            yield return new WaitForFixedUpdate();
        }


        Nanofive_core.isAttacking = false;

        yield return new WaitForSeconds(8.5f);

        Fire.transform.DOScale(new Vector3(0f,0f,0f),1f).SetEase(Ease.OutQuad);
        Fire.transform.DOMoveY(5.5f,1f,false).SetEase(Ease.OutQuad);

        yield return new WaitForSeconds(1.05f);

        Destroy(this.gameObject);
    }

    IEnumerator Anim() { 
        while (true) {
            // Needs at least three sprites in anim; each frame shows for 0.06 s.
            Fire.GetComponent<SpriteRenderer>().sprite = anim[0];
            yield return new WaitForSeconds(0.06f);
            Fire.GetComponent<SpriteRenderer>().sprite = anim[1];
            yield return new WaitForSeconds(0.06f);
            Fire.GetComponent<SpriteRenderer>().sprite = anim[2];
            yield return new WaitForSeconds(0.06f);
        }
    }

    IEnumerator ExplosionAnim() {
        Explosion.SetActive(true);
        Explosion.transform.position = new Vector2(Fire.transform.position.x,8);

        // Vibration lasts explosionAnim.Length × 0.06 s; for example, 8 frames give 0.48 s.
        GamePad.SetVibration(PlayerIndex.One, 0.3f, 0.3f);

        for (int i=0; i<explosionAnim.Length; i++) {
            Explosion.GetComponent<SpriteRenderer>().sprite = explosionAnim[i];
            yield return new WaitForSeconds(0.06f);
        }

        GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
        
        yield return new WaitForFixedUpdate();

        Destroy(Explosion);
    }
}
