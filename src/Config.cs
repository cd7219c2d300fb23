using UnityEngine;

/// <summary>
/// Sits on the player. Holds the game state that the other scripts share: the player object,
/// health, coins, weapon damage and the flags they raise for the HUD and the player's scripts.
/// </summary>
public class Config : MonoBehaviour
{
    [Header("Player")]
    public static GameObject Character;
    public static int Health = 3;
    public static int Coin;
    public static bool GetDamaged;
    public static bool antiGravity;
    public static float base_gravityScale = 1;

    [Header("Raised for the HUD and the player")]
    public static bool fnc_UpdateCoin;
    public static bool fnc_UpdateHealth;
    public static bool fnc_GetDamaged;

    [Header("Weapons")]
    public static bool WeaponActivated;
    public static bool SpaceshipWeaponActivated;
    public static int Weapon_PacaneShuriken_Damage = 1;
    public static int Weapon_BurgerGrenade_Damage = 3;

    [Header("Stage")]
    public static bool levelCompleted;
    public static bool canPause = true;
    public static bool SwitchState;

    void Awake()
    {
        Character = gameObject;
    }

    /// <summary>
    /// Takes a damage request: one health less, flagged for the HUD as Pacane flags a heal.
    /// </summary>
    void Update()
    {
        if (GetDamaged)
        {
            GetDamaged = false;
            Health--;
            fnc_UpdateHealth = true;
        }
    }
}
