using UnityEngine;
using System.Collections;

/// <summary>
/// The player's controls; switched off on the police copies of the prefab.
/// </summary>
public class HeroCtrl : MonoBehaviour
{
    public bool canControl = true;

    // Equips the next weapon in ActiveWeapon's order: fist, pistol, baton.
    IEnumerator NextWeapon()
    {
        ActiveWeapon weapon = GetComponent<ActiveWeapon>();
        weapon.currentWeapon = (weapon.currentWeapon + 1) % weapon.Weapons.Length;
        weapon.ShowWeapon();
        yield return null;
    }

    public void StopPlayer()
    {
        GetComponent<Animator>().SetFloat("Speed", 0);
        canControl = false;
    }
}
