/*
 * Runs a thrown-torch attack: the torch grows in, flies along a curved path to where the player
 * stood, and bursts into a fire and an explosion, after which the fire shrinks away and the whole
 * object is destroyed. Run drives the sequence, Anim flickers the fire sprites from the start, and
 * ExplosionAnim is started once from the path's completion callback, which also sets go so Run can
 * continue.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using XInputDotNetPure;

public class _Torches : MonoBehaviour
{
    public Sprite[] anim;
    public Sprite[] explosionAnim;
    public GameObject Torch;
    public GameObject Fire;
    public GameObject Explosion;
    public AudioSource sfx_throw;
    public AudioSource sfx_boom;
    public AudioSource sfx_burning;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Run());
        StartCoroutine(Anim());
    }
    
    
    
    public bool go;
    IEnumerator Run(){
        Torch.transform.DOScale(new Vector3(1,1,1),0.3f).SetEase(Ease.InOutBack);
        yield return new WaitForSeconds(1.2f);

        // This is a snapshot, so the landing point does not follow the player after this line.
        Vector2 tp = new Vector2(Config.Character.transform.position.x,Config.Character.transform.position.y);
        

        // Arc height grows with distance: at 12 units it is 12/3 - 2.4 = 1.6, and any distance up
        // to 7.2 gives 0, a flat path.
        float od = Vector3.Distance(Torch.transform.position,Config.Character.transform.position) / 3 - 2.4f;
        if(od<0){
            od = 0;
        }
        Vector3[] p = {Torch.transform.position,new Vector3((Torch.transform.position.x + tp.x)/2,Torch.transform.position.y + od,0) ,new Vector3(tp.x,7,0)};

        sfx_throw.Play();
        Torch.transform.Find("Square").transform.DORotate(new Vector3(0,0,1200),1f,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        // The path is speed-based, so 14 is units per second and longer throws take longer.
        Torch.transform.DOPath(p,14f,PathType.CatmullRom,PathMode.Ignore,0,null).SetEase(Ease.Linear).SetSpeedBased().OnComplete(()=>{
            // The torch is moved far out of view rather than destroyed.
            Torch.transform.position = new Vector2(-9999,-9999);
            sfx_boom.Play();
            sfx_burning.Play();
            Fire.transform.position = new Vector2(tp.x,6);
            StartCoroutine(ExplosionAnim());
            go = true;
            Fire.transform.DOMoveY(7,0.6f).SetEase(Ease.OutQuad);
        });
        while(!go){
            yield return new WaitForFixedUpdate();
        }
        Nanofive_core.isAttacking = false;
        yield return new WaitForSeconds(3);
        Fire.transform.DOScale(new Vector3(0,0,0),1).SetEase(Ease.OutQuad);
        Fire.transform.DOMoveY(5.5f,1f).SetEase(Ease.OutQuad);
        // This wait is slightly longer than the 1 s tweens, so they finish before the object is
        // destroyed.
        yield return new WaitForSeconds(1.05f);
        Destroy(gameObject);

    }

    IEnumerator Anim(){
        while(true){
            Fire.GetComponent<SpriteRenderer>().sprite = anim[0];
            yield return new WaitForSeconds(0.06f);
            Fire.GetComponent<SpriteRenderer>().sprite = anim[1];
            yield return new WaitForSeconds(0.06f);
            Fire.GetComponent<SpriteRenderer>().sprite = anim[2];
            yield return new WaitForSeconds(0.06f);
        }
    }

    IEnumerator ExplosionAnim(){
        Explosion.SetActive(true);
        Explosion.transform.position = new Vector2(Fire.transform.position.x,8);
        // Vibrates player one's pad at 0.3 on both motors for the length of the explosion frames.
        GamePad.SetVibration(PlayerIndex.One,0.3f,0.3f);
        for(int i = 0; i < explosionAnim.Length; i++){
            Explosion.GetComponent<SpriteRenderer>().sprite = explosionAnim[i];
            yield return new WaitForSeconds(0.06f);
        }
        GamePad.SetVibration(PlayerIndex.One,0,0);
        yield return new WaitForFixedUpdate();
        DOTween.Kill(Explosion.transform);
        Destroy(Explosion);
    }
}
