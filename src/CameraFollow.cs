using UnityEngine;

/// <summary>
/// Sits on /Character/Main Camera: keeps the camera on the player, and shakes it by ShakeForce
/// for 0.3 s whenever a script raises ShakeCamera.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public static bool ShakeCamera;
    public static float ShakeForce = 1;
    public float shakeDuration = 0.3f;
    private float shakeTimer;

    void LateUpdate()
    {
        Vector3 player = Config.Character.transform.position;
        transform.position = new Vector3(player.x, player.y, transform.position.z);

        if (ShakeCamera)
        {
            shakeTimer += Time.deltaTime;
            float range = 0.1f * ShakeForce;
            transform.position += new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0);
            if (shakeTimer >= shakeDuration)
            {
                // Settles back on the player from the next frame on.
                ShakeCamera = false;
                shakeTimer = 0;
            }
        }
    }
}
