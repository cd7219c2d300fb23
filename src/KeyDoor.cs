/*
 * Door that slides up once enough keys are collected. KeyCount is static, so every KeyDoor and
 * KeyDoorSwitch shares one counter.
 */
using System.Collections;
using UnityEngine;

public class KeyDoor : MonoBehaviour
{
    ///// CONFIG /////

    public GameObject key1, key2, key3, door;
    public static int KeyCount;
    public int KeyDoorID = 1;
    public AudioSource doorSlideSfx;
    public AudioClip sfx_doorSlide, sfx_doorCompleted;
    public bool doorOpened;

    void Start()
    {
        // Every KeyDoor resets the shared counter when it starts.
        KeyCount = 0;
    }

    void Update()
    {
        // Each door needs three keys per ID step. ID 1 opens at a count of 3, ID 2 at 6. The count
        // must equal that value exactly.
        int i = 3 * KeyDoorID;

        if(KeyCount == i && !doorOpened)
        {
            StartCoroutine(OpenDoor());
            // Setting the flag starts the slide only once, even though Update keeps running.
            doorOpened = true;
        }
    }

    IEnumerator OpenDoor()
    {
        Vector3 currentPosition = door.transform.position;
        doorSlideSfx.clip = sfx_doorSlide;
        doorSlideSfx.Play();

        // The door rises 0.04 every 0.05 s until it is 4 units up. That takes about 100 steps,
        // roughly 5 s.
        while(door.transform.position.y < currentPosition.y + 4)
        {
            door.transform.position = new Vector3(door.transform.position.x, door.transform.position.y + 0.04f, door.transform.position.z);
            yield return new WaitForSeconds(0.05f);
        }
        doorSlideSfx.clip = sfx_doorCompleted;
        doorSlideSfx.Play();

        yield return null;
    }
}
