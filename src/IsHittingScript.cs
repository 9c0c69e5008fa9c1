using UnityEngine;

/// <summary>
/// Tells WeaponHit whether its fighter is swinging: "Attack" for a prisoner, "Attack1" for the
/// player's hit button.
/// </summary>
public class IsHittingScript : MonoBehaviour
{
    public bool isHitting
    {
        get
        {
            Animator anim = GetComponent<Animator>();
            return anim.GetBool("Attack") || anim.GetBool("Attack1");
        }
    }
}
