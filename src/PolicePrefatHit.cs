using UnityEngine;

/// <summary>
/// Turns a policeman who is hit to face his attacker.
/// </summary>
public class PolicePrefatHit : MonoBehaviour
{
    public void StartHit(GameObject attacker)
    {
        transform.LookAt(attacker.transform);
    }
}
