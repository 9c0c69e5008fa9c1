using UnityEngine;
using System.Collections;

/// <summary>
/// A prisoner's swing: Attack is asked for every frame in range, and swings once per cooldown.
/// </summary>
public class AIEnemyHit : MonoBehaviour
{
    public float attackCoolDown = 2.0f;
    public float swingTime = 1.0f;
    float coolDownLeft;

    void Update()
    {
        coolDownLeft -= Time.deltaTime;
    }

    public void Attack()
    {
        if (enabled && coolDownLeft <= 0)
        {
            coolDownLeft = attackCoolDown;
            StartCoroutine(Swing());
        }
    }

    IEnumerator Swing()
    {
        GetComponent<Animator>().SetBool("Attack", true);
        yield return new WaitForSeconds(swingTime);
        GetComponent<Animator>().SetBool("Attack", false);
    }
}
