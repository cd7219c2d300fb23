using UnityEngine;

public class CraneClaw : MonoBehaviour
{
    /// <summary>Raised while the claw holds the ball; CraneBall saves nothing then.</summary>
    public static bool activated;
}
