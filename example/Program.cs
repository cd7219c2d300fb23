// The start: one small stage built in code, run by the host loop while the player touches a
// coin, three keys and a switch in turn (the host's trigger messages).
using System;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

// Reset empties the scene, sets time and frame count to 0, clears PlayerPrefs, input and the log,
// and seeds Random with 0, so each run starts from the same state.
Host.Reset();

GameObject character = new GameObject("Character");
GameObject player = new GameObject("Player") { tag = "Player" };
player.transform.SetParent(character.transform);
player.AddComponent<Rigidbody2D>().isKinematic = true;
player.AddComponent<Animator>();
player.AddComponent<SpriteRenderer>();
BoxCollider2D playerCollider = player.AddComponent<BoxCollider2D>();
// Config's Awake makes this object Config.Character, the player object that CameraFollow and other
// scripts read.
player.AddComponent<Config>();

GameObject coin = new GameObject("Coin", typeof(AudioSource), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Light2D), typeof(Coin));
coin.transform.position = new Vector3(2, 0, 0);

GameObject door = new GameObject("Door");
door.transform.position = new Vector3(10, 0, 0);
KeyDoor keyDoor = new GameObject("KeyDoor", typeof(AudioSource), typeof(KeyDoor)).GetComponent<KeyDoor>();
keyDoor.door = door;
keyDoor.doorSlideSfx = keyDoor.GetComponent<AudioSource>();
GameObject[] keys = new GameObject[3];
for (int i = 0; i < 3; i++)
{
	keys[i] = new GameObject("Key" + (i + 1), typeof(AudioSource), typeof(BoxCollider2D), typeof(KeyDoorSwitch));
	keys[i].transform.position = new Vector3(4 + i, 0, 0);
	keys[i].GetComponent<KeyDoorSwitch>().keyDoorSfx = keys[i].GetComponent<AudioSource>();
}

GameObject sw = new GameObject("Switch", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Switch));
sw.transform.position = new Vector3(8, 1, 0);
sw.GetComponent<Switch>().goingON = sw.AddComponent<AudioSource>();
sw.GetComponent<Switch>().goingOFF = sw.AddComponent<AudioSource>();

// One frame runs before the first print, so each behaviour's Start has already been called.
Host.Step();
Console.WriteLine($"start: coins {Config.Coin}, keys {KeyDoor.KeyCount}, door y {door.transform.position.y:F2}, switch {Config.SwitchState}");

foreach (GameObject thing in new[] { coin, keys[0], keys[1], keys[2], sw })
{
	player.transform.position = thing.transform.position;
	// The touch is delivered as this message, which calls OnTriggerEnter2D on the thing's scripts
	// with the player's collider as its argument.
	thing.SendMessage("OnTriggerEnter2D", playerCollider);
	// 0.5 s at 0.02 s a frame is 25 frames, time for the coroutines, Invoke calls and tweens that
	// the touch started.
	Host.Run(0.5f);
	Console.WriteLine($"touched {thing.name}: coins {Config.Coin}, keys {KeyDoor.KeyCount}, door y {door.transform.position.y:F2}, switch {Config.SwitchState}");
}

// 6 s is 300 more frames before the final state is printed.
Host.Run(6f);
Console.WriteLine($"6 s later: coins {Config.Coin}, keys {KeyDoor.KeyCount}, door risen by {door.transform.position.y:F1}, switch {Config.SwitchState}");
