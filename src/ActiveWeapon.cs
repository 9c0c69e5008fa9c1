using UnityEngine;

/// <summary>
/// A fighter's weapon models (fist, pistol, baton for the player) and the player's shield.
/// </summary>
public class ActiveWeapon : MonoBehaviour
{
    public GameObject[] Weapons;
    public int currentWeapon;
    public GameObject Shield;
    public bool isShieldActive;

    public void ShowWeapon()
    {
        for (int i = 0; i < Weapons.Length; i++)
        {
            Weapons[i].SetActive(i == currentWeapon);
        }
    }

    // While the shield is up, WeaponHit lets no damage through to the player.
    public void ShowShield()
    {
        Shield.SetActive(true);
        isShieldActive = true;
    }

    // Arms a prisoner with the baton, its last weapon.
    public void ChangeEnemyWeaponState()
    {
        currentWeapon = Weapons.Length - 1;
        ShowWeapon();
        Weapons[currentWeapon].GetComponent<WeaponHit>().hasBat = true;
    }
}
