using UnityEngine;

public class AirDash : MonoBehaviour
{
    /// <summary>Whether the player may dash in the air; the ground takes it away and Nesquik gives it back.</summary>
    public static bool available;
}
