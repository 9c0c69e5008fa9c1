using UnityEngine;

/// <summary>
/// The hit effects and sounds that WeaponHit picks from.
/// </summary>
public class AssignPArticleList : MonoBehaviour
{
    public GameObject[] particlesList;
    public GameObject bloodParticle;
    public AudioSource HitSound;
    public AudioClip[] soundList;
}
