using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;

/*
    * Description: This script spawns clones that shoot beams at the player.
*/
public class DarkMoony_atk_Clone : MonoBehaviour
{
    public Sprite[] anim;
    public GameObject BeamPrefab;
    public GameObject ProjectilePrefab;
    public GameObject TeleportPrefab;
    public GameObject _SubCore;

    /// <summary>
    /// Execute has no caller in this file; it only starts the Run coroutine, so each call launches
    /// an independent copy of the attack.
    /// </summary>
    void Execute()
    {
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        //! Step: 1 | Play the teleporting animation and move off screen
        Instantiate(TeleportPrefab, new Vector3(this.transform.position.x, this.transform.position.y, 0), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        // Parking the boss far off screen hides it while the clones act, without disabling it and
        // stopping this coroutine.
        this.transform.position = new Vector3(99, 99, 0);
        yield return new WaitForSeconds(0.7f);
        // These six positions must match the clone spawns below and the exit teleports in step 9,
        // or the effects play where no clone stands.
        Instantiate(TeleportPrefab, new Vector2(-8, 8), Quaternion.identity);
        Instantiate(TeleportPrefab, new Vector2(-8, 11), Quaternion.identity);
        Instantiate(TeleportPrefab, new Vector2(-4, 14), Quaternion.identity);
        Instantiate(TeleportPrefab, new Vector2(4, 14), Quaternion.identity);
        Instantiate(TeleportPrefab, new Vector2(8, 11), Quaternion.identity);
        Instantiate(TeleportPrefab, new Vector2(8, 8), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);

        //! Step: 2 | Spawn clones at specific locations
        GameObject Miale = Instantiate(_SubCore, new Vector2(-8, 8), Quaternion.identity);
        GameObject Sam = Instantiate(_SubCore, new Vector2(-8, 11), Quaternion.identity);
        GameObject Milie = Instantiate(_SubCore, new Vector2(-4, 14), Quaternion.identity);
        GameObject Bla = Instantiate(_SubCore, new Vector2(4, 14), Quaternion.identity);
        GameObject Destroc = Instantiate(_SubCore, new Vector2(8, 11), Quaternion.identity);
        GameObject Hud = Instantiate(_SubCore, new Vector2(8, 8), Quaternion.identity);


        //! Step: 3 | Set the clones to the correct sprite and remove the name label
        Miale.GetComponent<SpriteRenderer>().sprite = anim[0];            //┌-- Miale
        // Clones are decoys, so they take no damage; the name label is removed so only the real
        // boss shows one.
        Miale.GetComponent<_SubCore>().damageable = false;                //|
        Miale.GetComponent<SpriteRenderer>().sortingOrder = 1;            //|
        Destroy(Miale.transform.Find("Name").gameObject);                 //|
                                                                          //|
        Sam.GetComponent<SpriteRenderer>().sprite = anim[0];              //|--- Sam
        Sam.GetComponent<_SubCore>().damageable = false;                  //|
        Sam.GetComponent<SpriteRenderer>().sortingOrder = 1;              //|
        Destroy(Sam.transform.Find("Name").gameObject);                   //|
                                                                          //|
        Milie.GetComponent<SpriteRenderer>().sprite = anim[0];            //|--- Milie
        Milie.GetComponent<_SubCore>().damageable = false;                //|
        Milie.GetComponent<SpriteRenderer>().sortingOrder = 1;            //|
        Destroy(Milie.transform.Find("Name").gameObject);                 //|
                                                                          //|
        Bla.GetComponent<SpriteRenderer>().sprite = anim[0];              //|--- Bla
        Bla.GetComponent<_SubCore>().damageable = false;                  //|
        Bla.GetComponent<SpriteRenderer>().sortingOrder = 1;              //|
        Destroy(Bla.transform.Find("Name").gameObject);                   //|
                                                                          //|
        Destroc.GetComponent<SpriteRenderer>().sprite = anim[0];          //|--- Destroc
        Destroc.GetComponent<_SubCore>().damageable = false;              //|
        // Destroc and Hud stand on the right side (x = 8), so they are flipped to face inward like
        // the left-side clones.
        Destroc.GetComponent<SpriteRenderer>().flipX = true;              //|
        Destroc.GetComponent<SpriteRenderer>().sortingOrder = 1;          //|
        Destroy(Destroc.transform.Find("Name").gameObject);               //|
                                                                          //|
        Hud.GetComponent<SpriteRenderer>().sprite = anim[0];              //|--- Hud
        Hud.GetComponent<_SubCore>().damageable = false;                  //|
        Hud.GetComponent<SpriteRenderer>().flipX = true;                  //|
        Hud.GetComponent<SpriteRenderer>().sortingOrder = 1;              //|
        Destroy(Hud.transform.Find("Name").gameObject);                   //-┘


        //! Step: 4 | Randomize the order of the clones
        GameObject[] clones = { Miale, Sam, Milie, Destroc, Hud, Bla };
        // Fisher-Yates shuffle: each slot i swaps with a random slot from i to the end, so every
        // order is equally likely. Random.Range with ints excludes the upper bound, so rnd stays a
        // valid index.
        List<GameObject> randomOrder = new List<GameObject>(clones);
        for (int i = 0; i < randomOrder.Count; i++)
        {
            int rnd = Random.Range(i, randomOrder.Count);
            GameObject temp = randomOrder[i];
            randomOrder[i] = randomOrder[rnd];
            randomOrder[rnd] = temp;
        }


        //! Step: 5 | Instantiate beams one by one for each clone in the random order with a delay after each spawn
        List<GameObject> activeBeams = new List<GameObject>();
        for (int i = 0; i < randomOrder.Count; i++)
        {
            GameObject clone = randomOrder[i];

            // The beam is parented to the clone, so destroying the clone in step 10 also destroys
            // any beam still attached.
            GameObject beam = Instantiate(BeamPrefab, clone.transform.position, Quaternion.identity, clone.transform);
            SpriteRenderer beamSprite = beam.GetComponent<SpriteRenderer>();
            beam.SetActive(true);
            activeBeams.Add(beam);

            // Each flash runs 20 cycles of 0.2 s, about 4 s, while beams are spawned 0.5 s apart,
            // so most beams are still flashing when step 7 starts removing them.
            StartCoroutine(FlashBeam(beamSprite));

            yield return new WaitForSeconds(0.5f);
        }


        //! Step: 6 | After all beams are shot, delay 0.5 seconds before shooting projectiles
        yield return new WaitForSeconds(0.5f);


        //! Step: 7 | Shoot projectiles one by one
        for (int i = 0; i < randomOrder.Count; i++)
        {
            GameObject clone = randomOrder[i];

            // Removing the beam just before the shot marks which clone is firing.
            Destroy(activeBeams[i]);

            //┌-- Shoot projectile
            Instantiate(ProjectilePrefab, clone.transform.position, Quaternion.identity);
            //└------------------------------------
            yield return new WaitForSeconds(0.64f); // |-- Wait before the next shot
        }

        //! Step: 8 | Wait for a bit before going back to teleportation
        yield return new WaitForSeconds(0.5f);

        //! Step: 9 | Play the teleporting animation at the clone positions
        Instantiate(TeleportPrefab, new Vector2(-8, 8), Quaternion.identity);
        Instantiate(TeleportPrefab, new Vector2(-8, 11), Quaternion.identity);
        Instantiate(TeleportPrefab, new Vector2(-4, 14), Quaternion.identity);
        Instantiate(TeleportPrefab, new Vector2(4, 14), Quaternion.identity);
        Instantiate(TeleportPrefab, new Vector2(8, 11), Quaternion.identity);
        Instantiate(TeleportPrefab, new Vector2(8, 8), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);

        //! Step: 10 | Destroy the clones after the animation
        Destroy(Miale);
        Destroy(Sam);
        Destroy(Milie);
        Destroy(Bla);
        Destroy(Destroc);
        Destroy(Hud);

        //! Step: 11 | Randomly pick the left or right side of the screen and teleport the boss there
        yield return new WaitForSeconds(0.5f);
        if (Random.Range(0, 2) == 0)
        {

            //┌-- Pop and teleport to the left side
            Instantiate(TeleportPrefab, new Vector3(-9, 7.75f, 0), Quaternion.identity);
            yield return new WaitForSeconds(0.3f);
            // The boss reappears only after the 0.3 s teleport effect, so the effect plays before
            // the sprite is seen.
            this.transform.position = new Vector2(-9, 7.75f);
            //└-------------

        }
        else
        {

            //┌-- Pop and teleport to the right side
            Instantiate(TeleportPrefab, new Vector3(9, 7.75f, 0), Quaternion.identity);
            yield return new WaitForSeconds(0.3f);
            this.transform.position = new Vector2(9, 7.75f);
            //└-------------

        }

        //! Step: 12 | Wait for a bit before finishing
        yield return new WaitForSeconds(0.12f);

        //! Step: 13 | Complete
        DarkMoony_core.isAttacking = false;
        yield return null;
    }

    /// <summary>
    /// The beam can be destroyed mid-flash by step 7, so it is checked after every wait before its
    /// colour is touched.
    /// </summary>
    IEnumerator FlashBeam(SpriteRenderer beam)
    {
        int flashCount = 20;
        for (int i = 0; i < flashCount; i++)
        {
            if (beam == null) yield break;
            beam.color = Color.white;
            yield return new WaitForSeconds(0.1f);

            if (beam == null) yield break;
            beam.color = Color.red;
            yield return new WaitForSeconds(0.1f);
        }

        // Ensure the beam sprite returns to white after flashing
        if (beam == null) yield break;
        beam.color = Color.white;
    }
}
